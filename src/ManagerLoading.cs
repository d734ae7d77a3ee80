/*
 * Fills a progress bar over totalTimeLoading seconds while ads are requested. Once the time is up,
 * it loads the next scene in build order if isLoadingStart is set.
 */
using UnityEngine;
using System.Collections;

public class ManagerLoading : MonoBehaviour {
	public UISlider progressBar;
	private float curTime = 0;
	public bool isLoadingStart = true;
	public float totalTimeLoading = 3.0f;
	void Start () {       
        StartCoroutine(LoadAds());
    }

    IEnumerator LoadAds()
    {
        GoogleMobileAdsScript.RequestInterstitial();
        GoogleMobileAdsScript.CreateBanner();

        yield return new WaitForSeconds(totalTimeLoading);
    }
    void Update () {
		if( curTime > totalTimeLoading )
		{		
			progressBar.value = 1f;
			if( !isLoadingStart )
				return;
			Application.LoadLevel(Application.loadedLevel + 1);
		}else{
			curTime += Time.deltaTime;
			// With totalTimeLoading 3, the bar reads 0.5 after 1.5 seconds.
			progressBar.value = curTime / totalTimeLoading;
		}
	}
}
