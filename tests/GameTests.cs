using UnityEngine;
using Xunit;

// One class, so the tests never run in parallel on the static engine stand-in. Each starts the
// program's scenes afresh, with no saved progress.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. Progress is wiped
    /// before Start loads the loading screen.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    /// <summary>
    /// Read afresh on every use, so after a reload it gives the new scene's HUD.
    /// </summary>
    static GameManagerHUD Hud => GameManagerHUD.instance;

    /// <summary>
    /// LoadLevel only marks the scene as pending. Run(0.1f) is 6 frames: the switch happens at the
    /// end of the first, and the new scene's components start in the second.
    /// </summary>
    static void Open(string scene)
    {
        Application.LoadLevel(scene);
        Player.Run(0.1f);
    }

    /// <summary>
    /// Creation order, so index i is level i + 1. The prefab button is outside the scene and never
    /// listed.
    /// </summary>
    static List<ItemLevel> Buttons() => Player.objects.Select(o => o.GetComponent<ItemLevel>()).Where(i => i != null).ToList();

    /// <summary>
    /// Swaps the console writer so printed lines can be asserted on, then puts the old one back.
    /// </summary>
    static string Output(Action act)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        act();
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void LoadingScreenFillsTheBarThenOpensTheMenu()
    {
        // 1.5 s is 96 frames. The bar is checked near half, and the menu is expected after 3.1 s
        // in all.
        var bar = GameObject.Find("ProgressBar").GetComponent<UISlider>();
        Player.Run(1.5f);
        Assert.Equal(0.5f, bar.value, 0.02f);
        Player.Run(1.6f);
        Assert.Equal("0.Menu", Application.loadedLevelName);

        // Rebuilds the loading screen as new objects, so the bar is fetched again. With
        // isLoadingStart cleared, the bar fills but the scene stays.
        Program.Start();
        GameObject.Find("ManagerLoading").GetComponent<ManagerLoading>().isLoadingStart = false;
        bar = GameObject.Find("ProgressBar").GetComponent<UISlider>();
        Player.Run(4);
        Assert.Equal(1f, bar.value);
        Assert.Equal("Loading", Application.loadedLevelName);
    }

    [Fact]
    public void MenuSeedsProgressAndDrawsTheButtons()
    {
        Open("0.Menu");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel"));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalLevel"));

        // A second menu open keeps saved progress instead of reseeding it.
        PlayerPrefs.SetInt("UnlockLevel", 3);
        PlayerPrefs.SetInt("Star2", 2);
        Open("0.Menu");
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockLevel"));
        var buttons = Buttons();
        Assert.Equal(50, buttons.Count);
        Assert.Equal("01", buttons[0].lblNumber.text);
        Assert.Equal("12", buttons[11].lblNumber.text);
        // UnlockLevel 3 leaves level 3 open and level 4 locked and grey. Star2 = 2 shows two stars
        // on the level 2 button.
        Assert.False(buttons[2].spriteLock.activeSelf);
        Assert.True(buttons[3].spriteLock.activeSelf);
        Assert.Equal(Color.grey, buttons[3].GetComponent<UISprite>().color);
        Assert.True(buttons[1].star2.activeSelf);
        Assert.False(buttons[1].star3.activeSelf);
    }

    [Fact]
    public void OpenButtonLoadsItsLevelAfterASecondAndLockedDoesNothing()
    {
        Open("0.Menu");
        // Level 2 is still locked at the seeded UnlockLevel of 1, so nothing loads.
        Buttons()[1].ClickLevelItem();
        Player.Run(2);
        Assert.Equal("0.Menu", Application.loadedLevelName);

        Buttons()[0].ClickLevelItem();
        // 0.9 s rounds to 58 frames, just short of the one-second delay. 0.2 s adds 13 more,
        // passing it.
        Player.Run(0.9f);
        Assert.Equal("0.Menu", Application.loadedLevelName);
        Player.Run(0.2f);
        Assert.Equal("1", Application.loadedLevelName);
    }

    [Fact]
    public void HudStartsWithTheLevelNameABackgroundAndNoWindows()
    {
        Open("7");
        Assert.Equal("7", Hud.hudDetails.lblLevel.text);
        Assert.False(Hud.bonusWindow.activeSelf);
        Assert.False(Hud.winDetails.gameWinWindow.activeSelf);
        Assert.False(Hud.gameOverWindow.activeSelf);
        // The background is one of the three listed sprites, whichever the HUD picks.
        Assert.Contains(Hud.bgSprite.sprite, Hud.listBg);
    }

    [Fact]
    public void CountersShowTheirNumbers()
    {
        Open("1");
        Hud.ShowHUD_Score(120);
        Hud.ShowHUD_Move(7);
        Hud.ShowHUD_Time(42);
        Assert.Equal("120", Hud.hudDetails.lblScore.text);
        Assert.Equal("7", Hud.hudDetails.lblMove.text);
        Assert.Equal("42", Hud.hudDetails.lblTime.text);
    }

    [Fact]
    public void OptionPanelOpensOnceAndClosesItself()
    {
        Open("1");
        var details = Hud.hudDetails;
        Hud.HUDBot_ClickSetting();
        Assert.False(details.btnSetting.activeSelf);
        Assert.True(details.optionTweenPos.gameObject.activeSelf);
        // 64 frames at 1/64 s each take a one-second tween all the way to 1. A second click while
        // open prints nothing.
        Player.Run(1);
        Assert.Equal(1f, details.optionTweenPos.factor);
        Assert.Equal(1f, details.optionTweenAlpha.factor);
        Assert.Equal("", Output(Hud.HUDBot_ClickSetting));

        // By 5.1 s the panel has started closing. The settings button comes back between 5.6 and
        // 6.1 s.
        Player.Run(4.1f);
        Assert.True(details.optionTweenPos.factor < 1);
        Assert.True(details.optionTweenAlpha.factor < 1);
        Player.Run(0.5f);
        Assert.False(details.btnSetting.activeSelf);
        Player.Run(0.5f);
        Assert.True(details.btnSetting.activeSelf);
    }

    [Fact]
    public void SoundAndMusicToggle()
    {
        Open("1");
        var player = GameObject.Find("GameManagerPanel").GetComponent<AudioPlayer>();
        var music = player.GetComponent<AudioSource>();
        Hud.HUDBot_ClickSound();
        Assert.False(player.enableSoundFX);
        Assert.Equal("fx-off", Hud.hudDetails.spriteSound.spriteName);
        Hud.HUDBot_ClickSound();
        Assert.True(player.enableSoundFX);
        Assert.Equal("fx-on", Hud.hudDetails.spriteSound.spriteName);

        Hud.HUDBot_ClickMusic();
        Assert.True(music.mute);
        Assert.Equal("music-off", Hud.hudDetails.spriteMusic.spriteName);
        Hud.HUDBot_ClickMusic();
        Assert.False(music.mute);
        Assert.Equal("music-on", Hud.hudDetails.spriteMusic.spriteName);
    }

    [Fact]
    public void WinUnlocksFromTheHighestLevelKeepsTheBestStarsAndGoesNext()
    {
        Open("0.Menu");
        // Set after the menu has seeded progress. Winning level 3 leaves it at 5, and winning
        // level 5 raises it to 6.
        PlayerPrefs.SetInt("UnlockLevel", 5);
        Open("3");
        Hud.ShowGameWinWindow();
        Assert.True(Hud.winDetails.gameWinWindow.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockLevel"));

        Open("5");
        Hud.ShowGameWinWindow();
        Assert.Equal(6, PlayerPrefs.GetInt("UnlockLevel"));
        Hud.SetStar(3);
        Assert.True(Hud.winDetails.star3.activeSelf);
        // Fewer stars change the window but not the saved best of 3.
        Hud.SetStar(2);
        Assert.True(Hud.winDetails.star2.activeSelf);
        Assert.False(Hud.winDetails.star3.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("Star5"));
        Hud.GameWin_ClickNext();
        Player.Run(1.1f);
        Assert.Equal("6", Application.loadedLevelName);

        Open("50");
        // After the last level, Next leads to the menu rather than a level 51.
        Hud.GameWin_ClickNext();
        Player.Run(2.1f);
        Assert.Equal("0.Menu", Application.loadedLevelName);
    }

    [Fact]
    public void GameOverReplaysTheLevelAndTheMenuButtonLeaves()
    {
        Open("4");
        var hud = Hud;
        hud.ShowGameOverWindow();
        Assert.True(hud.gameOverWindow.activeSelf);
        hud.GameOver_ClickReplay();
        Player.Run(0.9f);
        // The reload replaces the HUD, which the new static instance shows.
        Assert.Same(hud, Hud);
        Player.Run(0.2f);
        Assert.NotSame(hud, Hud);
        Assert.Equal("4", Application.loadedLevelName);

        Hud.Button_ClickToMenu();
        Player.Run(0.9f);
        Assert.Equal("4", Application.loadedLevelName);
        Player.Run(0.2f);
        Assert.Equal("0.Menu", Application.loadedLevelName);
    }

    [Fact]
    public void BonusWindowShowsAndHides()
    {
        Open("1");
        Hud.ShowBonusWindow();
        Assert.True(Hud.bonusWindow.activeSelf);
        Hud.ShowBonusWindow(false);
        Assert.False(Hud.bonusWindow.activeSelf);
    }

    [Fact]
    public void WinShowsAnInterstitialThenTheBannerAgain()
    {
        Open("1");
        // A fixed seed makes Random.Range give the same numbers each run, so the ad times can be
        // checked. The interstitial is expected between 0.75 and 0.85 s, and the banner between
        // 3.75 and 3.95 s.
        UnityEngine.Random.InitState(2);
        Assert.DoesNotContain("interstitial", Output(() =>
        {
            Hud.ShowGameWinWindow();
            Player.Run(0.75f);
        }));
        Assert.Contains("[ad] interstitial shown", Output(() => Player.Run(0.1f)));
        Assert.DoesNotContain("banner shown", Output(() => Player.Run(2.9f)));
        Assert.Contains("[ad] banner shown", Output(() => Player.Run(0.2f)));

        // The test expects another interstitial to be ready once, and the next call to report it
        // is not ready.
        Assert.True(GoogleMobileAdsScript.ShowInterstitial());
        Assert.Contains("Interstitial is not ready yet.", Output(() => Assert.False(GoogleMobileAdsScript.ShowInterstitial())));
    }
}
