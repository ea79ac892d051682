public class vg_interstitial
{
    public static string admobAdsid = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    public static string unityAdsid = "XXXXXXX";
}
