// The first-launch scene: the first cut leads Home with the music on; the sound effects.
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstCutInStartSceneLeadsHome()
    {
        Game.New();
        Assert.Equal("Start", Host.ActiveScene);
        // Before the first cut the music is not playing.
        Assert.False(MainSoundScript.Instance.AS.isPlaying);
        Host.Run("wait 5");
        Host.Run("swipe -20 0 20 0");
        // The cut removes the hand hint and starts the first clip in BGMS.
        Assert.Null(Host.Find("Canvas/Hand"));
        Assert.Same(MainSoundScript.Instance.BGMS[0], MainSoundScript.Instance.AS.clip);
        Assert.True(MainSoundScript.Instance.AS.isPlaying);
        Host.Run("wait 5s");
        Assert.Equal("Home", Host.ActiveScene);
    }

    [Fact]
    public void SoundEffectsStartMutedWhenSavedOffAndStayOneAcrossScenes()
    {
        // A saved isEnabledSE of 1 starts the sound effects at volume 0, so 1 here means off.
        HomeTests.Home("isEnabledSE 1");
        Assert.Equal(0f, SEManager.Instance.Cut.volume);
        Host.Run("press Stages/1"); Host.Seconds(2);
        Assert.Equal("1", Host.ActiveScene);
        // After the scene load there is still one SEManager, and it is still silent.
        Assert.Single(Object.FindObjectsOfType<SEManager>());
        Assert.Equal(0f, SEManager.Instance.Click.volume);
    }
}
