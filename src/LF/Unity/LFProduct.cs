/*
 * Plain data record for a product: string identifier, title, description, priceLocal and type, a
 * float price, an integer subscriptionPeriod and a nested LFIntroductoryPrice.
 */
using System;

namespace LF.Unity
{
    public class LFProduct
    {
        public LFProduct()
        {
            
        }
        
        public String identifier { get; set; }
        public String title { get; set; }
        public String description { get; set; }
        public Single price { get; set; }
        public String priceLocal { get; set; }
        public Int32 subscriptionPeriod { get; set; }
        public LFIntroductoryPrice introductoryPrice { get; set; }
        public String type { get; set; }
    }
}
