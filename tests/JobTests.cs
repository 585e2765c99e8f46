using UnityEngine;
using Xunit;

// The stand-in engine keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void Job12_BindingsAreLoadedAtLaunch()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("forwardkey", "UpArrow");
        Engine.Launch();
        new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Frame();
        Assert.Equal(KeyCode.UpArrow, GameManager.GM.forward);

        PlayerPrefs.DeleteAll();
        Engine.Launch();
        new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Frame();
        Assert.Equal(KeyCode.W, GameManager.GM.forward);
    }
}
