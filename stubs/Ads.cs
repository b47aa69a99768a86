// Stand-in for the game's ad service: it only records that the banner was hidden.
public class Ads
{
    public static Ads instance = new Ads();
    public bool bannerHidden;

    public void HideAdmobBannerAd()
    {
        bannerHidden = true;
    }
}
