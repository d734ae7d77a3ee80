/*
 * Drives the in-game HUD for one level scene: the score, move, time and level labels, the settings
 * panel with its sound and music toggles, and the bonus, game-over and win windows. Start picks a
 * random background and hides every window, and gameplay code then calls the ShowHUD_ and
 * Show…Window methods. A win writes progress to PlayerPrefs: the unlocked level and the best star
 * count per scene name. The navigation buttons wait one second in a coroutine before loading a
 * scene, and all ad calls go through GoogleMobileAdsScript's static methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Marked Serializable so these HUD references can be assigned in the Inspector as one nested
/// block.
/// </summary>
[Serializable]
public class HUDDetails
{
    public UILabel lblScore;
    public UILabel lblMove;
    public UILabel lblTime;
    public UILabel lblLevel;
    public GameObject btnSetting;
    public TweenPosition optionTweenPos;
    public TweenAlpha optionTweenAlpha;
    public UISprite spriteSound;
    public UISprite spriteMusic;
}

[Serializable]
public class GameWinDetails
{
    public GameObject gameWinWindow;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
}

public class GameManagerHUD : MonoBehaviour
{
    /// <summary>
    /// Points to the most recently awakened HUD and is set in Awake.
    /// </summary>
    public static GameManagerHUD instance;
    public SpriteRenderer bgSprite;
    public Sprite[] listBg;
    public HUDDetails hudDetails;
    public GameObject bonusWindow;
    public GameObject gameOverWindow;
    public GameWinDetails winDetails;
    /// <summary>
    /// Found in Start on the object named GameManagerPanel, and read and changed by the sound and
    /// music toggles.
    /// </summary>
    AudioPlayer ap;
    /// <summary>
    /// True from a settings click until AutoClosingOption starts closing the panel, so repeat
    /// clicks can't open it twice.
    /// </summary>
    bool isShowSetting = false;
    /// <summary>
    /// Set inside ReloadAds between showing the interstitial and re-showing the banner; while it is
    /// true, ShowAds does nothing.
    /// </summary>
    bool isLoadingAds = false;
    int countShowAds = 0;
    void Awake()
    {
        instance = this;        
    }

    void Start()
    {
        ap = GameObject.Find("GameManagerPanel").GetComponent<AudioPlayer>();
        ShowBanner();
        // Integer Random.Range excludes its upper bound, so idx is a valid index; an empty listBg
        // would make the indexing throw.
        int idx = UnityEngine.Random.Range(0, listBg.Length);
        bgSprite.sprite = listBg[idx];
        ShowBonusWindow(false);
        ShowGameWinWindow(false);
        ShowGameOverWindow(false);
        // The scene name doubles as the level label, so scene "5" shows 5.
        hudDetails.lblLevel.text = Application.loadedLevelName;
    }

    public void ShowHUD_Score(long score)
    {
        hudDetails.lblScore.text = string.Empty + score;
        countShowAds++;

        if (countShowAds > 300)
        {
            countShowAds = 0;
        }
    }
    public void ShowHUD_Move(int move)
    {
        hudDetails.lblMove.text = string.Empty + move;
    }
    public void ShowHUD_Time(int time)
    {
        hudDetails.lblTime.text = string.Empty + time;
    }

    public void HUDBot_ClickSetting()
    {
        // Opening hides the settings button and the banner, tweens the panel in and schedules its
        // automatic close.
        if (isShowSetting) return;
        isShowSetting = true;
        hudDetails.btnSetting.SetActive(false);
        if (isShowSetting == true)
        {
            hudDetails.optionTweenPos.gameObject.SetActive(true);
            HideBanner();
            hudDetails.optionTweenPos.PlayForward();
            hudDetails.optionTweenAlpha.PlayForward();
            StartCoroutine(AutoClosingOption());
        }
    }

    IEnumerator AutoClosingOption()
    {
        // The panel stays open for five seconds, then the banner returns and the tweens reverse;
        // the settings button reappears one second after that.
        yield return new WaitForSeconds(5);
        ShowBanner();
        isShowSetting = false;
        hudDetails.optionTweenPos.PlayReverse();
        hudDetails.optionTweenAlpha.PlayReverse();
        yield return new WaitForSeconds(1f);
        hudDetails.btnSetting.SetActive(true);
    }

    public void Button_ClickToMenu()
    {
        StartCoroutine(ActionBackMenu());
    }

    IEnumerator ActionBackMenu()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("0.Menu");
    }
    public void HUDBot_ClickSound()
    {
        if (ap.enableSoundFX)
        {
            ap.enableSoundFX = false;
            hudDetails.spriteSound.spriteName = "fx-off";
        }
        else
        {
            ap.enableSoundFX = true;
            hudDetails.spriteSound.spriteName = "fx-on";
        }
    }
    public void HUDBot_ClickMusic()
    {
        // The sprite is chosen from the enableMusic value read before toggleBGM runs, so it names
        // the opposite of that value: music on now shows "music-off".
        if (ap.enableMusic)
        {
            hudDetails.spriteMusic.spriteName = "music-off";
        }
        else
        {
            hudDetails.spriteMusic.spriteName = "music-on";
        }
        ap.toggleBGM();
    }

    public void GameOver_ClickReplay()
    {
        StartCoroutine(ActionClickReplay());
    }
    IEnumerator ActionClickReplay()
    {
        yield return new WaitForSeconds(1f);
        // Reloads the current scene by its build index.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void GameWin_ClickNext()
    {
        StartCoroutine(ActionClickNext());
    }

    IEnumerator ActionClickNext()
    {
        yield return new WaitForSeconds(1f);
        // int.Parse expects a numeric scene name and throws otherwise. In scene "5" with
        // TotalLevel 5, curLevel becomes 6, which exceeds the total, so the menu loads; with
        // TotalLevel 8, scene "6" loads. A missing TotalLevel key reads as 0.
        int curLevel = int.Parse(Application.loadedLevelName);
        int totalLevel = PlayerPrefs.GetInt("TotalLevel");
        curLevel++;

        if (curLevel > totalLevel)
        {
            // Going through Button_ClickToMenu adds another one-second wait before the menu loads.
            Button_ClickToMenu();
        }
        else
        {
            Application.LoadLevel("" + curLevel);
        }
    }
    private void ShowBanner()
    {
        GoogleMobileAdsScript.ShowBanner();
    }
	private void HideBanner()
	{
        GoogleMobileAdsScript.HideBanner();
	}
	public void ShowBonusWindow(bool show = true)
	{
        bonusWindow.SetActive(show);
	}
	public void ShowGameOverWindow(bool show = true)
	{
        // Only showing the window rolls for an ad; the hide call in Start does not.
        if (show)
            ShowAds();
        gameOverWindow.SetActive(show);
	}

	public void ShowGameWinWindow(bool show = true)
	{
        if (show)
        {
            ShowAds();
            // Progress advances only when the finished level is the highest unlocked one. With
            // UnlockLevel 4, winning level 4 stores 5, while replaying level 2 leaves it at 4.
            int curUnlock = PlayerPrefs.GetInt("UnlockLevel");
            int curLevel = int.Parse(Application.loadedLevelName);
            if (curLevel == curUnlock)
            {
                PlayerPrefs.SetInt("UnlockLevel", curLevel + 1);
            }
        }
        winDetails.gameWinWindow.SetActive(show);
	}

	public void SetStar(int star)
	{
        // All stars are cleared first so a call with fewer stars leaves none lit from before;
        // values other than 1 to 3 light none.
        winDetails.star1.SetActive(false);
        winDetails.star2.SetActive(false);
        winDetails.star3.SetActive(false);

        if (star ==1)
            winDetails.star1.SetActive(true);
        else if (star == 2)
        {
            winDetails.star1.SetActive(true);
            winDetails.star2.SetActive(true);
        }
        else if (star == 3)
        {
            winDetails.star1.SetActive(true);
            winDetails.star2.SetActive(true);
            winDetails.star3.SetActive(true);
        }


		// save data
		string curKey = "Star" + Application.loadedLevelName;
		// Only a higher count replaces the saved one: saved 2 and new 3 stores 3, while saved 3
		// and new 1 keeps 3. ItemLevel reads the same "Star" plus level key.
		if(PlayerPrefs.HasKey(curKey))
		{
			var curStar = PlayerPrefs.GetInt(curKey);
			if(curStar >= star)
			{
				return;
			}
		}
		PlayerPrefs.SetInt(curKey, star);
	}

	public void ShowAds()
	{
        if (isLoadingAds)
            return;

        // Integer Range(1, 6) gives 1 to 5, so 3, 4 and 5 start ReloadAds, a three-in-five chance.
        var r = UnityEngine.Random.Range(1, 6);
        if (r > 2)
            StartCoroutine(ReloadAds());
    }

    IEnumerator ReloadAds()
    {
        // After 0.8 seconds it shows the interstitial, requests the next one and rebuilds the
        // banner, then shows the banner again three seconds later.
        yield return new WaitForSeconds(0.8f);
        GoogleMobileAdsScript.ShowInterstitial();
        isLoadingAds = true;
        GoogleMobileAdsScript.RequestInterstitial();
        GoogleMobileAdsScript.CreateBanner();
        yield return new WaitForSeconds(3f);
        GoogleMobileAdsScript.ShowBanner();
        isLoadingAds = false;
    }
}
