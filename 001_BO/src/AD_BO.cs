/*
 * Three string auto-properties, each null until set, that LT_User_Access_BO inherits.
 */
namespace BO
{

    public class AD_BO
    {
        public string _App_ID { get; set; }
        public string _App_BannerID { get; set; }
        public string _App_Interstitial_ID { get; set; }
    }

}
