using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in engine keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches the example's scene and acts as the example's commands do.
public class SceneTests
{
    /// <summary>
    /// Engine.Launch clears every persistent flag, so the singletons of an earlier launch are
    /// destroyed and the new scene's singletons take over.
    /// </summary>
    static Scene Launch(params string[] commands)
    {
        Engine.Launch();
        var scene = Scene.Build();
        foreach (var command in commands) Program.Do(scene, command);
        return scene;
    }
    static Scene Fresh(params string[] commands)
    {
        // Rewrites the prefs file as empty, so every setting falls back to its default.
        PlayerPrefs.DeleteAll();
        return Launch(commands);
    }
    static TMP_Text Label(Scene s, string key) => s.buttons[key].GetComponentInChildren<TMP_Text>();
    static string[] Labels(Scene s) => Scene.keys.Select(k => Label(s, k).text).ToArray();

    [Fact]
    public void MenuOpensAndClosingStopsTheTestSound()
    {
        var s = Fresh("open", "test");
        Assert.True(s.panel.activeSelf);
        Program.Do(s, "close");
        Assert.False(s.panel.activeSelf);
        Assert.False(s.effects.sounds[0].source.isPlaying);
    }

    [Fact]
    public void MusicSliderStoresAndSetsTheMusicVolume()
    {
        var s = Fresh("open", "music 0.7");
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("musicvolume"));
        Assert.Equal(0.7f, s.music.volume);
    }

    [Fact]
    public void EffectsSliderReachesEverySourceNextFrame()
    {
        var s = Fresh("open", "effects 0.8");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("effectsvolume"));
        Assert.All(s.effects.sounds, x => Assert.Equal(0.8f, x.source.volume));
    }

    [Fact]
    public void TestSoundPlaysAtTheEffectsVolume()
    {
        var s = Fresh("open", "effects 0.6", "test");
        Assert.True(s.effects.sounds[0].source.isPlaying);
        Assert.Equal(0.6f, s.effects.sounds[0].source.volume);
    }

    [Fact]
    public void QualityIsSetAndStored()
    {
        Fresh("open", "quality 2");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, PlayerPrefs.GetInt("qualityindex"));
    }

    [Fact]
    public void FullscreenOffThenOnAgain()
    {
        // Fullscreen starts on, so "off" is a real change. GetInt's default of -1 tells a missing
        // key apart from a stored 0.
        var s = Fresh("open");
        foreach (var on in new[] { false, true })
        {
            Program.Do(s, on ? "fullscreen on" : "fullscreen off");
            Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("isfullscreen", -1));
            Assert.Equal(on, Screen.fullScreen);
            Assert.Equal(on, s.menu.fullscreentoggle.isOn);
            Assert.Equal(on, s.menu.fullscreencheckmark.enabled);
        }
    }

    [Fact]
    public void ResolutionIsListedSetAndStoredKeepingTheMode()
    {
        // Switching to windowed first shows that picking a resolution keeps the current mode.
        var s = Fresh("open", "fullscreen off", "resolution 1");
        // Option text uses a capital X and follows the Screen.resolutions order, so index 1 is
        // 1600X900.
        Assert.Equal(new[] { "1280X720", "1600X900", "1920X1080" }, s.menu.resolutiondropdown.options.Select(o => o.text));
        Assert.Equal("1600X900", s.menu.resolutiondropdown.captionText.text);
        Assert.Equal((1600, 900, false), (Screen.currentResolution.width, Screen.currentResolution.height, Screen.fullScreen));
        Assert.Equal(1, PlayerPrefs.GetInt("resolutionvalue"));
    }

    [Fact]
    public void FirstStartShowsBindingsAndDefaults()
    {
        var s = Fresh("open");
        Assert.Equal(new[] { "W", "S", "A", "D", "Escape", "I", "R" }, Labels(s));
        Assert.Equal((0.3f, 0.3f, 0.5f), (s.menu.musicslider.value, s.music.volume, s.menu.effectsslider.value));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.True(Screen.fullScreen && s.menu.fullscreentoggle.isOn && s.menu.fullscreencheckmark.enabled);
        Assert.Equal("1280X720", s.menu.resolutiondropdown.captionText.text);
    }

    [Fact]
    public void SetupRunsOncePerLaunch()
    {
        Fresh("open", "music 0.9");
        // LoadScene keeps the persistent singletons, so the second Build models a scene change
        // rather than a new launch. Its menu is left unset: the slider is at 0 and the labels are
        // empty.
        Engine.LoadScene();
        var second = Scene.Build();
        Assert.Equal(0f, second.menu.musicslider.value);
        Assert.Equal("", Label(second, "forward").text);
        // A new launch sets the menu up again from the stored 0.9.
        Assert.Equal(0.9f, Launch("open").menu.musicslider.value);
    }

    [Fact]
    public void YesWritesAndShowsTheDefaultsForTheNextLaunchToo()
    {
        // "bind forward" followed by "key Q" rebinds forward to Q before reset and yes put every
        // default back.
        var s = Fresh("open", "music 0.9", "resolution 2", "bind forward", "key Q", "reset", "yes");
        Assert.False(s.popup.activeSelf);
        Assert.Equal((0.3f, 0.3f), (s.menu.musicslider.value, PlayerPrefs.GetFloat("musicvolume")));
        Assert.Equal((KeyCode.W, "W"), (GameManager.GM.forward, Label(s, "forward").text));
        Assert.Equal(0, s.menu.resolutiondropdown.value);
        // The next launch reads the stored default resolution, index 0.
        Assert.Equal(0, Launch("open").menu.resolutiondropdown.value);
    }

    [Fact]
    public void PopupTogglesAndAnyChangeHidesIt()
    {
        var s = Fresh("open", "reset");
        Assert.True(s.popup.activeSelf);
        Program.Do(s, "reset");
        Assert.False(s.popup.activeSelf);
        // Before each change, reset shows the popup again.
        foreach (var change in new[] { "no", "music 0.4", "effects 0.4", "test", "quality 2", "fullscreen off", "resolution 1", "bind left" })
        {
            Program.Do(s, "reset");
            Program.Do(s, change);
            Assert.False(s.popup.activeSelf, change);
        }
    }

    [Fact]
    public void ApplyLoadsStoredValuesAndTheCurrentResolution()
    {
        var s = Fresh("open");
        // The stored music volume and the screen both change outside the menu; apply brings the
        // controls in line with them.
        PlayerPrefs.SetFloat("musicvolume", 0.8f);
        Screen.SetResolution(1600, 900, true);
        Program.Do(s, "apply");
        Assert.Equal((0.8f, 0.8f), (s.menu.musicslider.value, s.music.volume));
        Assert.Equal("1600X900", s.menu.resolutiondropdown.captionText.text);
    }

    [Fact]
    public void KeyButtonBindsTheNextKeyPressed()
    {
        var s = Fresh("open", "bind forward");
        Assert.True(s.menu.message.enabled);
        Program.Do(s, "key UpArrow");
        Assert.Equal((KeyCode.UpArrow, "UpArrow"), (GameManager.GM.forward, Label(s, "forward").text));
        Assert.Equal("UpArrow", PlayerPrefs.GetString("forwardkey"));
        Assert.False(s.menu.message.enabled);
    }

    [Fact]
    public void CancelEndsTheWaitSoTheNextButtonBinds()
    {
        // After cancel, the back button's wait takes UpArrow while forward keeps W.
        var s = Fresh("open", "bind forward", "cancel");
        Assert.False(s.menu.message.enabled);
        Program.Do(s, "bind back");
        Program.Do(s, "key UpArrow");
        Assert.Equal((KeyCode.W, KeyCode.UpArrow), (GameManager.GM.forward, GameManager.GM.back));
        Assert.False(s.menu.message.enabled);
    }

    [Fact]
    public void OneWaitAtATimeAndUnknownNamesChangeNothing()
    {
        // The second bind is ignored while forward is still waiting, so Q goes to forward and back
        // keeps S.
        var s = Fresh("open", "bind forward", "bind back", "key Q");
        Assert.Equal((KeyCode.Q, KeyCode.S), (GameManager.GM.forward, GameManager.GM.back));
        var labels = Labels(s);
        // Calling SendText and StartAssignment directly with the unknown name "jump" leaves the
        // labels and bindings as they were, and the message stays shown.
        s.menu.SendText(Label(s, "left"));
        s.menu.StartAssignment("jump");
        Program.Do(s, "key Z");
        Assert.Equal(labels, Labels(s));
        Assert.Equal(KeyCode.A, GameManager.GM.left);
        Assert.True(s.menu.message.enabled);
    }

    [Fact]
    public void BindingsAreLoadedAtLaunch()
    {
        PlayerPrefs.DeleteAll();
        // Launch keeps this stored value, so GameManager's Awake reads UpArrow; Fresh then clears
        // it, and forward is back to W.
        PlayerPrefs.SetString("forwardkey", "UpArrow");
        Launch();
        Assert.Equal(KeyCode.UpArrow, GameManager.GM.forward);
        Fresh();
        Assert.Equal(KeyCode.W, GameManager.GM.forward);
    }

    [Fact]
    public void SoundIsPlayingForItsLengthOrUntilStop()
    {
        // LevelComplete is 2 s long: the test expects it to count as playing after 1 s and to have
        // ended after 2.5 s.
        var s = Fresh("open", "test", "wait 1");
        Assert.True(s.effects.soundisplaying);
        Program.Do(s, "wait 1.5");
        Assert.False(s.effects.soundisplaying);
        Program.Do(s, "test");
        // Stop ends it at once, without waiting for the clip's length.
        s.effects.Stop("LevelComplete");
        Assert.False(s.effects.soundisplaying);
    }

    [Fact]
    public void SecondSingletonsDestroyThemselvesAndTheFirstStay()
    {
        var first = Fresh();
        Engine.LoadScene();
        var second = Scene.Build();
        Assert.True(second.gameManager == null && second.music == null && second.launch == null);
        Assert.True(first.gameManager != null && first.music != null && first.launch != null);
        Assert.Same(first.gameManager, GameManager.GM);
    }

    [Fact]
    public void EachLaunchResetsStartrunAndHidesThePanel()
    {
        // No Fresh here, so other stored values stay; only startrun is set before the launch.
        PlayerPrefs.SetInt("startrun", 1);
        var s = Launch();
        Assert.Equal(0, PlayerPrefs.GetInt("startrun", -1));
        Assert.False(s.panel.activeSelf);
    }

    [Fact]
    public void PlayerUnlocksTheObstacles()
    {
        var log = new StringWriter();
        // Captures console output, which is where Debug.Log writes, so the test can find the
        // unlock message.
        Console.SetOut(log);
        var s = Fresh("touch player");
        Assert.Contains("obstacles unlocked", log.ToString());
        Assert.All(s.unlocker.buttons, b => Assert.True(b.activeSelf));
        Assert.True(s.effects.sounds[1].source.isPlaying);
        // No effects volume is stored yet: the sound plays at the default, not muted.
        Assert.Equal(0.5f, s.effects.sounds[1].source.volume);
        Assert.False(s.obstacle.activeSelf);
    }

    [Fact]
    public void OnlyThePlayersFirstTouchUnlocks()
    {
        // The box is untagged, so its touch unlocks nothing.
        var s = Fresh("touch box");
        Assert.True(s.obstacle.activeSelf);
        Assert.False(s.unlocker.buttons[0].activeSelf);
        Program.Do(s, "touch player");
        // Waiting 1.5 s lets the 1 s unlock sound end, so a second touch that played it again
        // would show up as playing.
        Program.Do(s, "wait 1.5");
        Program.Do(s, "touch player");
        Assert.False(s.effects.soundisplaying);
    }
}
