using UnityEngine;
using Xunit;

// The stand-in engine keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches the example's scene and acts as the example's commands do.
public class JobTests
{
    static Scene Launch(params string[] commands)
    {
        Engine.Launch();
        var scene = Scene.Build();
        foreach (var command in commands) Program.Do(scene, command);
        return scene;
    }
    static Scene Fresh(params string[] commands)
    {
        PlayerPrefs.DeleteAll();
        return Launch(commands);
    }

    [Fact]
    public void Job02_MusicSliderStoresAndSetsTheMusicVolume()
    {
        var s = Fresh("open", "music 0.7");
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("musicvolume"));
        Assert.Equal(0.7f, s.music.volume);
    }

    [Fact]
    public void Job12_BindingsAreLoadedAtLaunch()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("forwardkey", "UpArrow");
        Launch();
        Assert.Equal(KeyCode.UpArrow, GameManager.GM.forward);
        Fresh();
        Assert.Equal(KeyCode.W, GameManager.GM.forward);
    }
}
