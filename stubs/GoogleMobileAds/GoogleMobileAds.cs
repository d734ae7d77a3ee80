// Stand-in for the Google Mobile Ads plug-in, an ad service that is not rebuilt: it reaches no network,
// an ad loads at once, and what a user would see of an ad is printed as one line.
namespace GoogleMobileAds.Api;

public class AdSize
{
    public static readonly AdSize Banner = new();
}

public enum AdPosition { Bottom }

public enum Gender { Male }

public class AdRequest
{
    public class Builder
    {
        public Builder AddTestDevice(string deviceId) => this;
        public Builder AddKeyword(string keyword) => this;
        public Builder SetGender(Gender gender) => this;
        public Builder SetBirthday(DateTime birthday) => this;
        public Builder TagForChildDirectedTreatment(bool tag) => this;
        public Builder AddExtra(string key, string value) => this;
        public AdRequest Build() => new();
    }
}

public class BannerView
{
    public BannerView(string adUnitId, AdSize size, AdPosition position)
    {
    }

    public void LoadAd(AdRequest request)
    {
    }

    public void Show() => Console.WriteLine("[ad] banner shown");

    public void Hide() => Console.WriteLine("[ad] banner hidden");
}

public class InterstitialAd
{
    bool loaded;

    public InterstitialAd(string adUnitId)
    {
    }

    public void LoadAd(AdRequest request) => loaded = true;

    public bool IsLoaded() => loaded;

    /// <summary>Shows the ad once; another needs a new load.</summary>
    public void Show()
    {
        loaded = false;
        Console.WriteLine("[ad] interstitial shown");
    }

    /// <summary>Releases the ad; it can't be shown after.</summary>
    public void Destroy() => loaded = false;
}
