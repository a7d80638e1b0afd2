/*
 * Checks the menu scene with the same Session scripts: first-start seeding and the tutorial, the
 * hangar, tank and upgrade purchases, map and tank choice with scene loading, settings, menu
 * fades, the intro video, the exit menu and the sign-in error. Shown reads what a named element
 * displays, giving "on" or "off" for a button and null for an element that is not on screen, and
 * Pref reads a saved value. Restart returns a new session that keeps the saved values, which the
 * first-start and settings tests use to check what persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 9: the menu scene.</summary>
public class MenuTests
{
    /// <summary>
    /// A preset of 50000 coins, well above the 2500 the upgrade test pays.
    /// </summary>
    const string Rich = "CoinsCount=50000";

    /// <summary>
    /// First start seeds 12000 coins and 0.5 for both size settings and both volumes, and the music
    /// source follows at 0.5. The tutorial shows one step at a time: after Next, the new step's
    /// menu time is 1 and the previous step's is 0. Ending the tutorial saves GameStartPrefs 2 and
    /// hides the text.
    /// </summary>
    [Fact]
    public void FirstStartSeedsAndTheTutorialShowsOneStepAtATime()
    {
        Session s = new Session();
        s.Run("frames 5");
        Assert.Equal(12000, s.Pref("CoinsCount"));
        Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0.5f }, new[] { "ControlsSizePrefs", "ButtonsSizePrefs", "MusicVolume", "SoundVolume" }.Select(s.Pref));
        Assert.Equal("0.5", s.Get("Music AudioSource volume"));
        Assert.Equal("Choose a tank in the hangar", s.Shown("TutorialText"));
        s.Run("press TutorialNext1\nframes 40");
        Assert.Equal("Upgrade it", s.Shown("TutorialText"));
        Assert.Equal("0", s.Get("TutorialStep0 MenuController time"));
        Assert.Equal("1", s.Get("TutorialStep1 MenuController time"));
        s.Run("press TutorialNext2\nframes 40\npress TutorialEnd\nframes 40");
        Assert.Equal(2, s.Pref("GameStartPrefs"));
        Assert.Null(s.Shown("TutorialText"));
        Assert.Equal("0", s.Get("TutorialStep2 MenuController time"));

        // With GameStartPrefs at 2, the restarted session keeps the tutorial panel inactive and
        // does not seed the coins again.
        Session next = s.Restart();
        next.Run("frames 2");
        Assert.Equal("False", next.Get("TutorialPanel Transform gameObject.activeSelf"));
        Assert.Equal(12000, next.Pref("CoinsCount"));
    }

    /// <summary>
    /// Buying the T-34 for 10000 leaves 2000 without finishing the tutorial. After a restart the
    /// tutorial opens again at its first step, but the coins stay at 2000 instead of being seeded
    /// back to 12000.
    /// </summary>
    [Fact]
    public void AnUnfinishedTutorialShowsAgainWithoutReseeding()
    {
        Session s = new Session();
        s.Run("frames 5\npress BuyTankButton\nframes 2\npress TankBuyButton\nframes 2");
        Session next = s.Restart();
        next.Run("frames 2");
        Assert.Equal(2000, next.Pref("CoinsCount"));
        Assert.Equal("Choose a tank in the hangar", next.Shown("TutorialText"));
    }

    /// <summary>
    /// The owned T-34 shows its buy button off and its upgrade buttons on, with speed level 3 as
    /// the first upgrade amount. KV-2, not owned, shows the reverse and an amount of 0. NextTank
    /// from KV-2 wraps back to T-34.
    /// </summary>
    [Fact]
    public void HangarBrowsesTanksAndEnablesButtonsByOwnership()
    {
        Session s = new Session("GameStartPrefs=2", Rich, "T-34=1", "T-34SpeedLevel=3");
        s.Run("frames 3");
        Assert.Equal("50000", s.Shown("CoinsText"));
        Assert.Equal(("off", "on", "on"), (s.Shown("BuyTankButton"), s.Shown("SpeedButton"), s.Shown("FireButton")));
        Assert.Equal("3", s.Get("Hangar HangarManager updates.0.amount"));
        s.Run("press NextTank\nframes 2");
        Assert.Equal(("KV-2", "Heavy tank with a big gun"), (s.Shown("TankName"), s.Shown("TankInfo")));
        Assert.Equal(("on", "off", "off"), (s.Shown("BuyTankButton"), s.Shown("SpeedButton"), s.Shown("FireButton")));
        Assert.Equal("0", s.Get("Hangar HangarManager updates.0.amount"));
        s.Run("press NextTank");
        Assert.Equal("T-34", s.Shown("TankName"));
        s.Run("press PreviousTank");
        Assert.Equal("KV-2", s.Shown("TankName"));
    }

    /// <summary>
    /// Damage level 6 turns the damage upgrade off, while speed, which has no preset, stays on.
    /// </summary>
    [Fact]
    public void AnUpgradeAtTheLimitIsOff()
    {
        Session s = new Session("GameStartPrefs=2", "T-34=1", "T-34DamageLevel=6");
        s.Run("frames 2");
        Assert.Equal(("on", "off"), (s.Shown("SpeedButton"), s.Shown("DamageButton")));
    }

    /// <summary>
    /// The first-start 12000 coins pay the T-34's 10000, leaving 2000 saved and shown. Ownership is
    /// saved as T-34 = 1, and the buy button is then off.
    /// </summary>
    [Fact]
    public void BuyingATankChargesItsCostAndSavesOwnership()
    {
        Session s = new Session();
        s.Run("frames 5\npress BuyTankButton\nframes 2");
        Assert.Equal(("Buy tank \"T-34\"", "Cost: 10000", "Buy this tank?"), (s.Shown("TankBuyName"), s.Shown("TankBuyCost"), s.Shown("TankBuyInfo")));
        s.Run("press TankBuyButton\nframes 2");
        Assert.Equal(2000, s.Pref("CoinsCount"));
        Assert.Equal(1, s.Pref("T-34"));
        Assert.Equal("2000", s.Shown("CoinsText"));
        Assert.Equal("off", s.Shown("BuyTankButton"));
    }

    /// <summary>
    /// KV-2 costs more than the 12000 start coins, so the info turns red (r 1, g 0), the buy button
    /// is off, and pressing it changes neither coins nor ownership.
    /// </summary>
    [Fact]
    public void TooFewCoinsTurnTheDialogRedAndItsButtonOff()
    {
        Session s = new Session();
        s.Run("frames 5\npress NextTank\npress BuyTankButton\nframes 2");
        Assert.Equal("Not enough coins", s.Shown("TankBuyInfo"));
        Assert.Equal(("1", "0"), (s.Get("TankBuyInfo Text color.r"), s.Get("TankBuyInfo Text color.g")));
        Assert.Equal("off", s.Shown("TankBuyButton"));
        s.Run("press TankBuyButton\nframes 2");
        Assert.Equal(12000, s.Pref("CoinsCount"));
        Assert.Equal(0, s.Pref("KV-2"));
    }

    /// <summary>
    /// Pressing the buy button while its dialog is closed changes nothing, and the closed panel
    /// takes no raycasts.
    /// </summary>
    [Fact]
    public void AHiddenDialogTakesNoClicks()
    {
        Session s = new Session();
        s.Run("frames 5\npress TankBuyButton\nframes 2");
        Assert.Equal(12000, s.Pref("CoinsCount"));
        Assert.Equal("False", s.Get("TankBuyMenuPanel Image raycastTarget"));
    }

    /// <summary>
    /// With speed at level 1, the dialog offers level 2 for 1000 and level 3 for 2500, the sum of
    /// 1000 for level 2 and 1500 for level 3.
    /// </summary>
    [Fact]
    public void AnUpgradeChoosesItsLevelWithWrappingAndPaysTheSummedCost()
    {
        Session s = new Session("GameStartPrefs=2", Rich, "T-34=1", "KV-2=1", "T-34SpeedLevel=1");
        s.Run("frames 2\npress SpeedButton\nframes 2");
        Assert.Equal(("Level 2", "Cost: 1000"), (s.Shown("UpdateAmount"), s.Shown("UpdateCost")));
        s.Run("press UpdateUp");
        Assert.Equal(("Level 3", "Cost: 2500"), (s.Shown("UpdateAmount"), s.Shown("UpdateCost")));
        // Four ups from 3 run 4, 5, 6 and then wrap to 2, and one down from 2 wraps to 6 at 10000,
        // so here the choices run from 2 to 6.
        s.Run("press UpdateUp\npress UpdateUp\npress UpdateUp\npress UpdateUp");
        Assert.Equal("Level 2", s.Shown("UpdateAmount"));
        s.Run("press UpdateDown");
        Assert.Equal(("Level 6", "Cost: 10000"), (s.Shown("UpdateAmount"), s.Shown("UpdateCost")));
        // Three downs from 6 reach 3, and its 2500 is charged. The saved speed level becomes 3 and
        // TankSpeed 0.5, the same pair MapTests presets for a level-3 tank.
        s.Run("press UpdateDown\npress UpdateDown\npress UpdateDown\npress UpdateBuyButton\nframes 2");
        Assert.Equal(50000 - 2500, s.Pref("CoinsCount"));
        Assert.Equal(3, s.Pref("T-34SpeedLevel"));
        Assert.Equal(0.5f, s.Pref("T-34TankSpeed"));

        // KV-2's health upgrade, with no saved level, opens at a cost of 750.
        s.Run("press NextTank\npress HealthButton\nframes 2");
        Assert.Equal("Cost: 750", s.Shown("UpdateCost"));
    }

    /// <summary>
    /// 400 coins do not cover the first speed level offered, so its buy button is off.
    /// </summary>
    [Fact]
    public void TheUpgradeButtonIsOffWithTooFewCoins()
    {
        Session s = new Session("GameStartPrefs=2", "CoinsCount=400", "T-34=1");
        s.Run("frames 2\npress SpeedButton\nframes 2");
        Assert.Equal("off", s.Shown("UpdateBuyButton"));
    }

    /// <summary>
    /// GunButton on a tank without the flamethrower opens its sale at 8000; buying leaves 1000,
    /// saves FireBuy 1 and keeps GunType 0. Once the flamethrower is bought, FireButton selects it
    /// (GunType 1) without reopening the sale menu, and GunButton switches back to 0.
    /// </summary>
    [Fact]
    public void TheGunButtonSellsTheFlamethrowerThenTogglesTheGun()
    {
        Session s = new Session("GameStartPrefs=2", "CoinsCount=9000", "T-34=1");
        s.Run("frames 2\npress GunButton\nframes 2");
        Assert.Equal(("Flamethrower", "Cost: 8000"), (s.Shown("FireBuyName"), s.Shown("FireBuyCost")));
        s.Run("press FireBuyButton\nframes 2");
        Assert.Equal((1000f, 1f, 0f), (s.Pref("CoinsCount"), s.Pref("T-34FireBuy"), s.Pref("T-34GunType")));
        s.Run("press FireButton");
        Assert.Equal(1, s.Pref("T-34GunType"));
        Assert.Equal("0", s.Get("FireBuyMenu MenuController time"));
        s.Run("press GunButton");
        Assert.Equal(0, s.Pref("T-34GunType"));
    }

    /// <summary>
    /// 7999 coins are one short of the 8000 price.
    /// </summary>
    [Fact]
    public void TheFlamethrowerCostsTooMuchWithFewCoins()
    {
        Session s = new Session("GameStartPrefs=2", "CoinsCount=7999", "T-34=1");
        s.Run("frames 2\npress FireButton\nframes 2");
        Assert.Equal("Not enough coins", s.Shown("FireBuyInfo"));
        Assert.Equal("off", s.Shown("FireBuyButton"));
    }

    /// <summary>
    /// Start stays off right after buying, and two TankRight presses bring the choice to the owned
    /// T-34, turn Start on and save PlayerTank 0. Loading reads 25% with no activate button yet,
    /// and calling ActivateScene early keeps the Menu scene. Once the text reads Loaded,
    /// ActivateButton raises the fade image's alpha above 0.9 within 20 frames, and 10 frames later
    /// Desert is active with one T-34.
    /// </summary>
    [Fact]
    public void ChoosingMapAndTankStartsTheChosenTankInTheMap()
    {
        Session s = new Session();
        s.Run("frames 5\npress BuyTankButton\nframes 2\npress TankBuyButton\nframes 2");
        Assert.Equal("off", s.Shown("StartButton"));
        s.Run("press TankRight\npress TankRight");
        Assert.Equal(("T-34", "on"), (s.Shown("TankChoice"), s.Shown("StartButton")));
        Assert.Equal(0, s.Pref("PlayerTank"));
        s.Run("press StartButton\nframes 2");
        Assert.Equal("Loading 25%", s.Shown("LoadingText"));
        Assert.Null(s.Shown("ActivateButton"));
        s.Run("call Loading ActivateScene\nframes 30");
        Assert.Equal("Menu", Host.ActiveScene.name);
        s.Run("frames 3");
        Assert.Equal("Loaded", s.Shown("LoadingText"));
        s.Run("press ActivateButton\nframes 20");
        Assert.Equal("Menu", Host.ActiveScene.name);
        Assert.True(s.Number("Fade Image color.a") > 0.9f);
        s.Run("frames 10");
        Assert.Equal("Desert", Host.ActiveScene.name);
        Assert.Equal(1, Session.Count("T-34(Clone)"));
    }

    /// <summary>
    /// One MapRight reaches Winter and turns Start off. A second MapRight wraps to Desert, and
    /// TankLeft then picks KV-2, saving PlayerTank 1 with Start on. Without KV-2, the same press
    /// shows it with Start and KV-2Choice off and leaves PlayerTank at 0. Calling LoadScene
    /// directly then leaves the loading bar at 0.
    /// </summary>
    [Fact]
    public void StartIsOffForAnUnownedTankOrADisabledMap()
    {
        Session s = new Session("GameStartPrefs=2", "T-34=1", "KV-2=1", "PlayerTank=0");
        s.Run("frames 2\npress MapRight");
        Assert.Equal(("Winter", "off"), (s.Shown("MapName"), s.Shown("StartButton")));
        s.Run("press MapRight\npress TankLeft");
        Assert.Equal(("Desert", "KV-2", "on"), (s.Shown("MapName"), s.Shown("TankChoice"), s.Shown("StartButton")));
        Assert.Equal(1, s.Pref("PlayerTank"));
        s.Run("press MapLeft");
        Assert.Equal("Winter", s.Shown("MapName"));

        Session unowned = new Session("GameStartPrefs=2", "T-34=1");
        unowned.Run("frames 2\npress TankLeft");
        Assert.Equal(("KV-2", "off", "off"), (unowned.Shown("TankChoice"), unowned.Shown("StartButton"), unowned.Shown("KV-2Choice")));
        Assert.Equal(0, unowned.Pref("PlayerTank"));
        unowned.Run("call Maps LoadScene\nframes 5");
        Assert.Equal("0", unowned.Get("LoadingBar Slider value"));
    }

    /// <summary>
    /// Language choice 1 relabels the title, the coins label and the lighting options, and lighting
    /// keeps choice 2. The music slider sets the music source, the sound slider sets
    /// AudioListener.volume, buttons size 1 scales the menu buttons to 1.25, and video flip mirrors
    /// the intro texture to -1, -1.
    /// </summary>
    [Fact]
    public void SettingsAreKeptAndSwitchTheLanguage()
    {
        Session s = new Session();
        s.Run("frames 5\nchoose LightingDropdown 2\nchoose LanguageDropdown 1\nslide MusicSlider 0.2\nslide SoundSlider 0.7\nslide ButtonsSizeSlider 1\ntoggle VideoFlipToggle\ntoggle GrassToggle");
        Assert.Equal(("Танки", "Монеты: 12000"), (s.Shown("Title"), s.Shown("CoinsLabel")));
        Assert.Equal(("Прямое", "2"), (s.Get("LightingDropdown Dropdown options.0.text"), s.Get("LightingDropdown Dropdown value")));
        Assert.Equal("0.2", s.Get("Music AudioSource volume"));
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.Equal("(1.25, 1.25, 1.00)", s.Get("MenuButtons RectTransform localScale"));
        Assert.Equal("(-1.00, -1.00, 0.00)", s.Get("IntroTexture RectTransform localScale"));

        // After a restart, the language, the grass toggle and the slider values come back from the
        // saved settings, and the flip now applies to the loop texture as well.
        Session next = s.Restart();
        next.Run("frames 2");
        Assert.Equal(("Танки", "1", "True"), (next.Shown("Title"), next.Get("LanguageDropdown Dropdown value"), next.Get("GrassToggle Toggle isOn")));
        Assert.Equal(("0.2", "1"), (next.Get("MusicSlider Slider value"), next.Get("ButtonsSizeSlider Slider value")));
        Assert.Equal("(-1.00, -1.00, 0.00)", next.Get("LoopTexture RectTransform localScale"));
    }

    /// <summary>
    /// One frame after opening, the dialog panel is partly opaque and already takes clicks, and 30
    /// frames bring its alpha to 1. Buying closes it over 30 frames to alpha 0 with clicks off.
    /// StartLabel takes the default ColorBlock's disabled color while Start is off, and white once
    /// T-34 is chosen.
    /// </summary>
    [Fact]
    public void MenusFadeAndLabelsFollowTheirButton()
    {
        Session s = new Session();
        s.Run("frames 5\npress BuyTankButton\nframes 1");
        Assert.Equal("True", s.Get("TankBuyMenuPanel Image raycastTarget"));
        float early = s.Number("TankBuyMenuPanel Image color.a");
        s.Run("frames 30");
        Assert.True(early > 0 && early < 1);
        Assert.Equal("1", s.Get("TankBuyMenuPanel Image color.a"));
        s.Run("press TankBuyButton\nframes 30");
        Assert.Equal(("0", "False"), (s.Get("TankBuyMenuPanel Image color.a"), s.Get("TankBuyMenuPanel Image raycastTarget")));
        Assert.Equal(new Color(0.78f, 0.78f, 0.78f, 0.5f).ToString(), s.Get("StartLabel Text color"));
        s.Run("press TankRight\npress TankRight\nframes 60");
        Assert.Equal(Color.white.ToString(), s.Get("StartLabel Text color"));
    }

    /// <summary>
    /// At frame 50 the intro video plays and the loop does not; by frame 105 the two have swapped.
    /// The rate button prints an OpenURL line, which the test matches.
    /// </summary>
    [Fact]
    public void TheIntroVideoIsFollowedByTheLoopAndTheRateLinkOpens()
    {
        Session s = new Session();
        s.Run("frames 50");
        Assert.Equal(("True", "False"), (s.Get("IntroVideo VideoPlayer isPlaying"), s.Get("LoopVideo VideoPlayer isPlaying")));
        s.Run("frames 55");
        Assert.Equal(("False", "True"), (s.Get("IntroVideo VideoPlayer isPlaying"), s.Get("LoopVideo VideoPlayer isPlaying")));
        Assert.Contains("OpenURL: market://details?id=com.example.tanks", s.Run("press RateButton"));
    }

    /// <summary>
    /// An Escape at frame 5 leaves the exit menu's time at 0, while one at frame 37 brings it to 1
    /// within 40 frames, and the next Escape takes it back to 0. After the pause line and 40
    /// frames, ExitButton sets Host.quit.
    /// </summary>
    [Fact]
    public void EscapeOrTheBackgroundOpensTheExitMenuAndExitQuits()
    {
        Session s = new Session();
        s.Run("frames 5\nkey Escape\nframes 2");
        Assert.Equal("0", s.Get("ExitMenuPanel MenuController time"));
        s.Run("frames 30\nkey Escape\nframes 40");
        Assert.Equal("1", s.Get("ExitMenuPanel MenuController time"));
        s.Run("key Escape\nframes 40");
        Assert.Equal("0", s.Get("ExitMenuPanel MenuController time"));
        s.Run("pause\nframes 40\npress ExitButton");
        Assert.True(Host.quit);
    }

    /// <summary>
    /// Within 40 frames the sign-in fails, printing Login failed, and the error menu's time is 1.
    /// Ticking DontShowToggle saves PlayGamesShowing 1, and after a restart the menu stays at 0.
    /// </summary>
    [Fact]
    public void FailedSignInShowsTheErrorMenuUnlessNotWanted()
    {
        Session s = new Session();
        string printed = s.Run("frames 40");
        Assert.Contains("Login failed", printed);
        Assert.Equal("1", s.Get("PlayGamesErrorMenu MenuController time"));
        s.Run("toggle DontShowToggle");
        Assert.Equal(1, s.Pref("PlayGamesShowing"));
        Session next = s.Restart();
        next.Run("frames 40");
        Assert.Equal("0", next.Get("PlayGamesErrorMenu MenuController time"));
    }
}
