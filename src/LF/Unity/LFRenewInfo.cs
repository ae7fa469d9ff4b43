/*
 * Plain data record of one identifier's renewal state: expired and isInIntroPeriod flags, plus
 * integer expirationIntent and autoRenewStatus codes.
 */
using System;

namespace LF.Unity
{
    public class LFRenewInfo
    {
        public LFRenewInfo()
        {
            
        }
        
        public String identifier { get; set; }
        public Boolean expired { get; set; }
        public Int32 expirationIntent { get; set; }
        public Int32 autoRenewStatus { get; set; }
        public Boolean isInIntroPeriod { get; set; }
    }
}
