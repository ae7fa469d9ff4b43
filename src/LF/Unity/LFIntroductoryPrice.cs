/*
 * Plain data holder with two integer properties, paymentMode and subscriptionPeriod, and an empty
 * parameterless constructor.
 */
using System;
namespace LF.Unity
{
    public class LFIntroductoryPrice
    {
        public LFIntroductoryPrice()
        {
            
        }
        
        public Int32 paymentMode { get; set; }
        public Int32 subscriptionPeriod { get; set; }
    }
}
