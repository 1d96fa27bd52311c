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
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();
    private readonly string launch;

    public JobTests()
    {
        // A new process: nothing cached or shown by Chartboost, a video allowed.
        CBExternal.showInterstitial(CBLocation.Default);
        CBExternal.showMoreApps(CBLocation.Default);
        CBExternal.onBackPressed();
        GameManager.videoAvailable = true;
        PlayerPrefs.path = Path.GetTempFileName();
        Console.SetOut(log);
        Scene.Load();
        launch = log.ToString();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    private static GUIManager gui
    {
        get { return GUIManager.instance; }
    }

    /// <summary>
    /// Runs the commands and answers what they printed.
    /// </summary>
    private string Run(params string[] commands)
    {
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
        Assert.DoesNotContain("Leaderboards: ", Run("tap 550 410"));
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
        Assert.Contains("Audio: Settings stopped", Run("tap sound"));
        Assert.Equal(gui.offImage, gui.sound.texture);
        Assert.Contains("Audio: Settings (loop)", Run("tap sound"));
        Assert.Equal(gui.onImage, gui.sound.texture);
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
        Assert.Contains("Chartboost: interstitial shown", Run("tap play"));
        Assert.Contains("Chartboost: interstitial closed", Run("key back"));
        Assert.True(Engine.running);
        Run("key back");
        Assert.False(Engine.running);
    }
}
