/*
 * Wraps the Google Mobile Ads banner and interstitial in static members, so any script can create,
 * show or hide ads without an instance. The banner is built once and reused. Each interstitial
 * request replaces the previous one. Both loads use the request from createAdRequest.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class GoogleMobileAdsScript : MonoBehaviour
{
	
	/// <summary>
	/// Null until CreateBanner runs; ShowBanner and HideBanner do nothing while it is null.
	/// </summary>
	private static BannerView bannerView;
	
	private static InterstitialAd interstitial;
	
	public static void CreateBanner()
	{
		// Repeated calls keep the first banner instead of building another.
		if (bannerView == null)
		{
			RequestBanner();
		}
	}
	
	public static void ShowBanner()
	{
		if (bannerView != null)
		{
			bannerView.Show();
		}
	}
	
	public static void HideBanner()
	{
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}
	
	public static bool ShowInterstitial()
	{
		// Returns false and logs if RequestInterstitial was never called or the ad has not
		// finished loading.
		if (interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
			return true;
		}
		else
		{
			print("Interstitial is not ready yet.");
		}
		return false;
	}
	
	private static void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
	}
	
	public static void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		
		// Destroys the old ad before the reference is overwritten, so it is not left alive.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);

		// Load an interstitial ad
		interstitial.LoadAd(createAdRequest());
	}
	
	private static AdRequest createAdRequest()
	{
		// Both ad types get the same targeting. The keyword goes in as one string that contains
		// commas.
		return new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
				.AddKeyword("game,water game,water")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1984, 10, 2))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}
}
