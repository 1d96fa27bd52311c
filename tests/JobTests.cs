/*
 * Drives the game through scripted commands and checks both the printed log lines and the GUI
 * state after each batch. The constructor resets ad and video flags, points player prefs at a
 * fresh temp file, sends console output into a StringWriter and loads the scene, keeping what
 * launch printed. Each test then calls Run, which clears the log, feeds its commands to Scene.Run
 * in order and returns only what that batch printed. Dispose puts the real console back and
 * deletes the prefs file, and some tests set flags such as hasDrone or score directly on the
 * singletons to steer the game.
 */
using System;
using System.IO;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// The stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the console example does, on fresh player prefs, and plays it
/// by the example's commands.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can restore the real console; otherwise later output would keep going into
    /// this test's writer.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// Collects all console output while the test runs; Run empties it before each batch of
    /// commands.
    /// </summary>
    private readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Holds only what the first Scene.Load printed, since the first Run clears the builder
    /// afterwards.
    /// </summary>
    private readonly string launch;

    public JobTests()
    {
        // A new process: nothing cached or shown by Chartboost, a video allowed.
        CBExternal.showInterstitial(CBLocation.Default);
        CBExternal.showMoreApps(CBLocation.Default);
        CBExternal.onBackPressed();
        GameManager.videoAvailable = true;
        // A new temp file per test makes keys such as "plane", "Fighter" and "overTime" start
        // unset; Dispose deletes it.
        PlayerPrefs.path = Path.GetTempFileName();
        // Redirecting before Scene.Load puts the launch output, such as the menu music and the
        // video ad, into the log, while the Chartboost calls above still print to the real
        // console.
        Console.SetOut(log);
        Scene.Load();
        launch = log.ToString();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>
    /// Read anew on each access, so after a Scene.Load the tests see whichever instance is current.
    /// </summary>
    private static GUIManager gui
    {
        get { return GUIManager.instance; }
    }

    /// <summary>
    /// Runs the commands and answers what they printed.
    /// </summary>
    private string Run(params string[] commands)
    {
        // Clearing the builder instead of replacing the writer keeps Console pointed at the same
        // StringWriter.
        log.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Scene.Run(command);
        }
        return log.ToString();
    }

    [Fact]
    public void LaunchOpensTheMainMenuWithMusicAdsAndSignIn()
    {
        Assert.Equal(GUIManager.MainGUI.MainMenu, gui.currentUI);
        // The menu view shows only guiLayer with the skybox off; starting a game switches the mask
        // to gameLayer, as later tests check.
        Assert.Equal(gui.guiLayer, gui.mainCamera.cullingMask);
        Assert.False(gui.mainCamera.GetComponent<Skybox>().enabled);
        Assert.Contains("Audio: MainMenu (loop)", launch);
        Assert.Contains("AdColony: video ad shown", launch);
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("Chartboost: more apps shown", Run("tap moreApps"));
        // The game screen shows the interstitial without caching one first.
        Assert.Contains("Chartboost: interstitial shown", Run("screen GameMenu"));
    }

    [Fact]
    public void MainMenuOpensSettingsPlaneSelectAndTheLeaderboard()
    {
        Assert.Contains("Leaderboards: ", Run("click leaderboard"));
        gui.leaderboard.enabled = false;
        // With the leaderboard component disabled, a tap at its screen point prints nothing, so
        // taps by coordinates respect the enabled flag.
        Assert.DoesNotContain("Leaderboards: ", Run("tap 550 410"));
        // A tap at the corner hits no control and leaves the main menu current.
        Run("tap 20 20");
        Assert.Equal(GUIManager.MainGUI.MainMenu, gui.currentUI);
        Run("click settings");
        Assert.Equal(GUIManager.MainGUI.Settings, gui.currentUI);
        Run("tap setBack", "tap play");
        Assert.Equal(GUIManager.MainGUI.SelectPlane, gui.currentUI);
        Assert.False(gui.mainMenu.activeSelf);
    }

    [Fact]
    public void SettingsTurnMusicAndEffectsOffAndOn()
    {
        Run("tap settings");
        // Turning music off stops the Settings track and shows offImage; turning it on again loops
        // the track and shows onImage.
        Assert.Contains("Audio: Settings stopped", Run("tap sound"));
        Assert.Equal(gui.offImage, gui.sound.texture);
        Assert.Contains("Audio: Settings (loop)", Run("tap sound"));
        Assert.Equal(gui.onImage, gui.sound.texture);
        // With effects off, the toggle's own button sound is not played; switching them back on
        // plays it.
        Assert.DoesNotContain("Audio: Button", Run("tap soundFX"));
        Assert.Equal(gui.offImage, gui.soundFX.texture);
        Assert.Contains("Audio: Button (once)", Run("tap soundFX"));
        Assert.Contains("Audio: MainMenu (loop)", Run("tap setBack"));
        Assert.True(gui.mainMenu.activeSelf);
        Assert.False(gui.settingsMenu.activeSelf);
    }

    [Fact]
    public void BackKeyClosesAShownAdElseQuits()
    {
        // Opening plane select shows an interstitial, so the first back key closes it and the game
        // keeps running; the second finds no ad and quits.
        Assert.Contains("Chartboost: interstitial shown", Run("tap play"));
        Assert.Contains("Chartboost: interstitial closed", Run("key back"));
        Assert.True(Engine.running);
        Run("key back");
        Assert.False(Engine.running);
    }

    [Fact]
    public void SwipesBrowseThePlanesAndSaveTheChoice()
    {
        Run("tap play");
        // The swipe sound plays at once, but the description shows only its first letter until 0.6
        // s have passed.
        Assert.Contains("Audio: Swipe (once)", Run("swipe left"));
        Assert.Equal("M", gui.descriptionText.text);
        Run("wait 0.6");
        Assert.Equal("MACHINE GUN AND MISSILES", gui.descriptionText.text);
        // Planes sit 0.45 apart along x: index 1 at -0.45 and index 2 at -0.9, and the index is
        // saved under "plane".
        Assert.Equal(-0.45f, gui.scrollBox.position.x, 3);
        Assert.Equal(1, PlayerPrefs.GetInt("plane"));
        Run("swipe left", "wait 0.6");
        Assert.Equal(-0.9f, gui.scrollBox.position.x, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("plane"));
        Run("swipe right", "wait 0.6");
        Assert.Equal(1, PlayerPrefs.GetInt("plane"));
        Run("tap SBack");
        Assert.Equal(GUIManager.MainGUI.MainMenu, gui.currentUI);
        Assert.False(gui.selectMenu.activeSelf);
        // An owned plane stays chosen across a relaunch.
        gui.hasDrone = true;
        Scene.Load();
        Run("tap play");
        Assert.Equal(1, PlayerPrefs.GetInt("plane"));
        Assert.Equal(-0.45f, gui.scrollBox.position.x, 3);
    }

    [Fact]
    public void PlayStartsTheFreePlaneButALockedOneOnlyClicks()
    {
        Run("tap play", "swipe left");
        // Plane 1 is locked by default, so SPlay only clicks and stays on SelectPlane, while plane
        // 0 starts the game.
        Assert.Contains("Audio: Button (once)", Run("tap SPlay"));
        Assert.Equal(GUIManager.MainGUI.SelectPlane, gui.currentUI);
        Run("swipe right", "tap SPlay");
        Assert.Equal(GUIManager.MainGUI.GameMenu, gui.currentUI);
        Assert.True(gui.gameMenu.activeSelf);
        Assert.False(gui.selectMenu.activeSelf);
    }

    [Fact]
    public void UnlockByTouchOpensThePurchaseAndTheStoreLeavesItUnpaid()
    {
        Run("tap play", "tap unlock1");
        Assert.Equal(GUIManager.MainGUI.PurchaseMenu, gui.currentUI);
        // unlock1 offers its plane at 0.99 and unlock2 at 1.99; yes prints an incomplete purchase,
        // keeps the menu open and leaves hasDrone false.
        Assert.Equal("FOR $0.99 ?", gui.priceText.text);
        Assert.Equal("Eagle with missiles", gui.planeText.text);
        Assert.Contains("SmartIAP: purchase of com.example.spaceshooter.drone was not completed", Run("tap yes"));
        Assert.Equal(GUIManager.MainGUI.PurchaseMenu, gui.currentUI);
        Assert.False(gui.hasDrone);
        Run("tap no");
        Assert.Equal(GUIManager.MainGUI.SelectPlane, gui.currentUI);
        Assert.False(gui.purchaseMenu.activeSelf);
        Run("tap unlock2");
        Assert.Equal("FOR $1.99 ?", gui.priceText.text);
        Assert.Contains("com.example.spaceshooter.stealth was not completed", Run("tap yes"));
    }

    [Fact]
    public void ACompletedPurchaseUnlocksThePlane()
    {
        Run("tap play", "swipe left", "tap unlock1");
        // The store's answer, which only a test gives here.
        gui.hasDrone = true;
        // Setting hasDrone saves "Fighter" as 1, swaps in the unlocked texture, disables unlock1
        // and returns to plane select, and that plane then starts with 20 missiles.
        Assert.Equal(1, PlayerPrefs.GetInt("Fighter"));
        Assert.Equal(gui.fighterUnlocked, gui.fighterPlane.texture);
        Assert.False(gui.unlock1.enabled);
        Assert.Equal(GUIManager.MainGUI.SelectPlane, gui.currentUI);
        Assert.False(gui.purchaseMenu.activeSelf);
        Run("tap SPlay");
        Assert.Equal(GUIManager.MainGUI.GameMenu, gui.currentUI);
        Assert.Equal(20, gui.missileCount);
    }

    [Fact]
    public void PlaneAlertOffersTheLockedPlane()
    {
        Run("tap play", "swipe left", "screen PlaneAlert");
        Assert.True(gui.planeAlert.activeSelf);
        // The alert names the plane selected by the swipe and offers it, and unlock2Button starts
        // the drone purchase.
        Assert.Equal("Unlock FOR $0.99 ?", gui.textPrice.text);
        Assert.Equal("Drone with missiles", gui.textPlane.text);
        Assert.Contains("com.example.spaceshooter.drone was not completed", Run("tap unlock2Button"));
        Run("tap useButton");
        Assert.Equal(GUIManager.MainGUI.SelectPlane, gui.currentUI);
        Assert.False(gui.planeAlert.activeSelf);
    }

    [Fact]
    public void PlayStartsAGameWithANewPlayerOfThePlane()
    {
        // A leftover score of 500 is reset to 0 when a game starts, and the player object takes
        // the plane's name, M346 for plane 0.
        GameManager.instance.score = 500;
        Run("tap play", "tap SPlay");
        Assert.Equal("M346", gui.player.gameObject.name);
        Assert.True(gui.player.candetectCollision);
        Assert.Equal(0, GameManager.instance.score);
        Assert.Equal(gui.gameLayer, gui.mainCamera.cullingMask);
        // The fade overlay turns off within about a second of the start.
        Run("wait 1.1");
        Assert.False(gui.fadeMenu.enabled);
    }

    [Fact]
    public void FireShootsAtMostOnceInFifteenHundredths()
    {
        Run("tap play", "tap SPlay", "wait 1");
        Assert.Contains("Audio: Fire (once)", Run("tap fire"));
        // A second tap right after the first adds no bullet, so shots are at least 0.15 s apart;
        // after 0.2 s a third tap makes two.
        Run("tap fire");
        Assert.Contains("1 bullets", Scene.View());
        Run("wait 0.2", "tap fire");
        Assert.Contains("2 bullets", Scene.View());
    }

    [Fact]
    public void MissilesDependOnThePlaneAndCountDownOncePerSecond()
    {
        gui.hasDrone = true;
        gui.hasStealth = true;
        // Plane 0 has no missiles, so the tap launches none.
        Run("tap play", "tap SPlay", "wait 1", "tap missile");
        Assert.Contains("0 missiles", Scene.View());
        Run("tap changePlaneInGame", "swipe left", "wait 1", "tap SPlay");
        Assert.Equal(20, gui.missileCount);
        // Plane 1 starts with 20; two quick taps fire only one, leaving 19.
        Run("tap missile", "tap missile");
        Assert.Equal(19, gui.missileCount);
        Assert.Equal("19", gui.missileCountText.text);
        // Twenty rounds of a 1 s wait and a tap fire the other 19 and then find none, leaving 0
        // with the button at alpha 0.2 and 20 launched.
        for (int k = 0; k < 20; k++)
        {
            Run("wait 1", "tap missile");
        }
        Assert.Equal(0, gui.missileCount);
        Assert.Equal(0.2f, gui.missile.color.a, 3);
        Assert.Contains("20 missiles", Scene.View());
        Run("tap changePlaneInGame", "swipe left", "wait 1", "tap SPlay");
        // Plane 2 gets 10000 missiles, with the count text hidden and the button at full alpha.
        Assert.Equal(10000, gui.missileCount);
        Assert.False(gui.missileCountText.enabled);
        Assert.Equal(1f, gui.missile.color.a);
    }

    [Fact]
    public void PauseHaltsThePlayResumeGoesOnQuitEndsTheGame()
    {
        Run("tap play", "tap SPlay", "wait 1", "tap pause");
        Assert.True(gui.pauseMenu.activeSelf);
        // Pausing disables both the player and the enemy manager; Resume enables them again.
        Assert.False(gui.player.enabled);
        Assert.False(EnemyManager.instance.enabled);
        Run("tap Resume");
        Assert.Equal(GUIManager.MainGUI.GameMenu, gui.currentUI);
        Assert.False(gui.pauseMenu.activeSelf);
        Assert.True(gui.player.enabled);
        Assert.True(EnemyManager.instance.enabled);
        Run("tap fire", "tap pause", "tap Quit");
        Assert.Equal(GUIManager.MainGUI.MainMenu, gui.currentUI);
        Assert.Equal(gui.guiLayer, gui.mainCamera.cullingMask);
        // Quit destroys the player, which Unity's == reports as null, and clears all enemies under
        // the manager.
        Assert.True(gui.player == null);
        Assert.Empty(EnemyManager.instance.transform);
    }

    [Fact]
    public void ChangePlaneMidGameReplacesThePlayerAndResumes()
    {
        gui.hasStealth = true;
        // Changing plane from pause disables SBack, so plane select can only lead back into the
        // game.
        Run("tap play", "tap SPlay", "wait 1", "tap pause", "tap changePlane");
        Assert.Equal(GUIManager.MainGUI.SelectPlane, gui.currentUI);
        Assert.False(gui.SBack.enabled);
        Assert.False(gui.pauseMenu.activeSelf);
        JetControl first = gui.player;
        GameManager.instance.score = 300;
        Run("swipe left", "swipe left", "wait 1", "tap SPlay");
        Assert.Equal("Stealth", gui.player.gameObject.name);
        // The score of 300 survives the swap, and the old player is destroyed.
        Assert.Equal(300, GameManager.instance.score);
        Assert.True(first == null);
        Assert.True(gui.player.enabled);
        Assert.True(EnemyManager.instance.enabled);
        Assert.Equal(gui.gameLayer, gui.mainCamera.cullingMask);
    }

    [Fact]
    public void GameOverReportsTheScoreAndAllowsAVideoEveryThirdTime()
    {
        // "overTime" counts game overs across reloads: 1 after the first, 2 with no video after
        // the second, and 0 with a video allowed after the third.
        Run("tap play", "tap SPlay", "wait 1", "score 1200");
        string over = Run("screen GameOver");
        Assert.Contains("AdMob: interstitial shown", over);
        Assert.Contains("Audio: MainMenu (loop)", over);
        Assert.True(gui.overMenu.activeSelf);
        // The leaderboard shows the reported score of 1200 under its board id.
        Assert.Contains("Space_Shootout_leaderboard 1200", Run("tap main_menu", "tap leaderboard"));
        Assert.True(gui.player == null);
        Assert.Equal(1, PlayerPrefs.GetInt("overTime"));
        Scene.Load();
        Run("tap play", "tap SPlay", "wait 1", "score 10", "screen GameOver");
        Assert.Equal(2, PlayerPrefs.GetInt("overTime"));
        Assert.False(GameManager.videoAvailable);
        JetControl first = gui.player;
        // Play again restarts the jet loop, resets the score and replaces the destroyed player
        // with a new one.
        Assert.Contains("Audio: JetFLying (loop)", Run("tap play_again"));
        Assert.Equal(0, GameManager.instance.score);
        Assert.True(first == null && gui.player);
        Assert.False(gui.overMenu.activeSelf);
        Run("screen GameOver");
        Assert.Equal(0, PlayerPrefs.GetInt("overTime"));
        Assert.True(GameManager.videoAvailable);
    }

    [Fact]
    public void LevelCompletePausesAndContinueResumes()
    {
        Run("tap play", "tap SPlay", "wait 1", "level 2", "screen CongratsMenu");
        // Level 2 picks congratsImages[1], so the images are indexed by level minus one.
        Assert.Equal(gui.congratsImages[1], gui.levelCounter.texture);
        Assert.True(gui.congratsMenu.activeSelf);
        Assert.False(gui.player.enabled);
        Assert.Contains("Audio: JetFLying (loop)", Run("tap continueButton"));
        Assert.False(gui.congratsMenu.activeSelf);
        Assert.True(gui.player.enabled);
    }

    [Fact]
    public void RestoreLifeCountsDownThenBringsANewPlayer()
    {
        Run("tap play", "tap SPlay", "wait 1", "score 50", "screen RestoreMenu");
        JetControl first = gui.player;
        // The counter image advances every 0.7 s, and after about 2.2 s in all the game resumes
        // with a new player while keeping the score of 50.
        Assert.Equal(gui.timerImages[0], gui.counter.texture);
        Run("wait 0.7");
        Assert.Equal(gui.timerImages[1], gui.counter.texture);
        Run("wait 0.7");
        Assert.Equal(gui.timerImages[2], gui.counter.texture);
        Assert.Equal(GUIManager.MainGUI.RestoreMenu, gui.currentUI);
        Run("wait 0.8");
        Assert.Equal(GUIManager.MainGUI.GameMenu, gui.currentUI);
        Assert.False(gui.restorationMenu.activeSelf);
        Assert.True(first == null && gui.player);
        Assert.Equal(50, GameManager.instance.score);
    }
}
