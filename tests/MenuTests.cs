/*
 * Drives the menus through text commands and checks panel switching, sounds, quitting, settings,
 * pausing, the menu globe and planet dragging. Checks use screen text, Time.timeScale, the active
 * scene index and Engine.Quitting. Screen.SetResolution before booting sets which resolution the
 * settings panel shows as current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void PlayShowsTheGameHudAtItsStartingValues()
    {
        // The HUD opens at 7,000,000,000 people, 14.7°C and full ozone, in Year 1, Month 1.
        string screen = GameTests.Play();
        Assert.Contains("[HUD] Population: 7000000000 | PopulationBar: 100% | Temperature: 14.7°C", screen);
        Assert.Contains("Ozone: 100% | OzoneBar: 100% | Calendar: Year 1 : Month 1 |", screen);
    }

    [Fact]
    public void MainMenuSwapsPanelsWithClicksAndQuits()
    {
        Assert.Contains("Sounds: MenuMusic", Game.Boot());
        string screen = Game.Command("press Settings");
        Assert.StartsWith("[Settings] Volume", screen);
        Assert.Contains("Sounds: ClickSource", screen);
        // Play is pressed while Settings covers the main panel, so no click sounds and scene 0
        // stays active.
        Assert.DoesNotContain("ClickSource", Game.Command("press Play"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.StartsWith("[Main] (Play)", Game.Command("press Back"));
        Assert.StartsWith("[HowtoPlay] Rules:", Game.Command("press How to Play"));
        // Quit is ignored while How to Play is shown; only from the main panel does it click and
        // set Quitting.
        Assert.DoesNotContain("ClickSource", Game.Command("press Quit"));
        Assert.StartsWith("[Main] (Play)", Game.Command("press Back"));
        Assert.False(Engine.Quitting);
        Assert.Contains("Sounds: ClickSource", Game.Command("press Quit"));
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void SettingsListResolutionsAndSetTheScreenMixerAndQuality()
    {
        // Setting this before Boot makes 1920 x 1080 the current entry among the three listed
        // resolutions.
        Screen.SetResolution(1920, 1080, true);
        Game.Boot();
        Assert.Contains("Resolution: 1920 x 1080 of 1280 x 720, 1920 x 1080, 2560 x 1440 | (Back)", Game.Command("press Settings"));
        Game.Command("set Resolution 1280 x 720");
        Game.Command("set Volume -20");
        Game.Command("set Quality 0");
        // The Display line reports every change made above once full screen is turned off.
        Assert.Contains("Display: 1280 x 720, windowed, quality 0, volume -20", Game.Command("set FullScreen off"));
    }

    [Fact]
    public void PauseSettingsSelectTheCurrentResolution()
    {
        Screen.SetResolution(2560, 1440, true);
        GameTests.Play();
        Game.Command("key P");
        Assert.Contains("Resolution: 2560 x 1440 of", Game.Command("press Settings"));
    }

    [Fact]
    public void MenuGlobeTurnsThreeDegreesASecond()
    {
        Game.Boot();
        // About 3 degrees a second: 30.1 degrees after 10 seconds.
        Assert.Contains("Globe rotation: 0, 30.1, 0", Game.Command("wait 10"));
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        GameTests.Play();
        Game.Command("click Africa");
        string paused = Game.Command("key P");
        Assert.Contains("[MainPause] (Resume) | (Settings) | (Menu)", paused);
        string later = Game.Command("wait 7");
        // Everything before the Display line is identical after 7 paused seconds, so the HUD,
        // calendar and events are frozen.
        Assert.Equal(paused.Split("\nDisplay")[0], later.Split("\nDisplay")[0]);
        string settings = Game.Command("press Settings");
        Assert.Contains("[PauseSettings]", settings);
        Assert.DoesNotContain("[MainPause]", settings);
        Assert.Contains("[MainPause]", Game.Command("press Back"));
        // P closes the pause panel and restores Time.timeScale to 1; from PauseSettings it closes
        // both panels.
        Assert.DoesNotContain("[MainPause]", Game.Command("key P"));
        Assert.Equal(1, Time.timeScale);
        Game.Command("key P");
        Assert.DoesNotContain("[MainPause]", Game.Command("press Resume"));
        Assert.Equal(1, Time.timeScale);
        Game.Command("key P");
        Game.Command("press Settings");
        Assert.DoesNotContain("Pause]", Game.Command("key P"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MenuFromPauseRunsTimeInTheMenuAndTheNextGame()
    {
        GameTests.Play();
        Game.Command("key P");
        Assert.StartsWith("[Main] (Play)", Game.Command("press Menu"));
        // The menu globe turns 3.1 degrees in one second, so time runs again after leaving a
        // paused game.
        Assert.Contains("Globe rotation: 0, 3.1, 0", Game.Command("wait 1"));
        Game.Command("press Play");
        string screen = Game.Command("wait 7");
        // A fresh game 7 seconds in has moved past Month 1 and has spawned two events.
        Assert.DoesNotContain("Month 1 |", screen);
        Assert.Equal(2, GameTests.Events().Count);
    }

    [Fact]
    public void HiddenPanelsTakeNoPress()
    {
        GameTests.Play();
        Game.Command("key P");
        Game.Command("press Settings");
        // Resume is hidden under PauseSettings, so pressing it changes nothing and time stays at
        // 0.
        Assert.Contains("[PauseSettings]", Game.Command("press Resume"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void DraggingTurnsThePlanetAndSpaceResetsIt()
    {
        GameTests.Play();
        // Dragging by (2, 1) gives x 5 and y -10, shown as 350. While paused, a drag leaves the
        // reset rotation unchanged.
        Assert.Contains("Planet rotation: 5, 350, 0", Game.Command("drag Planet 2 1"));
        Assert.Contains("Planet rotation: 0, 0, 0", Game.Command("key space"));
        Game.Command("key P");
        Assert.Contains("Planet rotation: 0, 0, 0", Game.Command("drag Planet 2 1"));
    }
}
