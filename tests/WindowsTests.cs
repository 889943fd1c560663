using Xunit;

/// <summary>PracticeMode and the generated windows' focus images.</summary>
public class WindowsTests : SceneTest
{
    const string W = "Canvas/Windows/";

    [Fact]
    public void PracticeModeOffLineShowsNormalRun()
    {
        Do("show PracticeMode", $"press {W}PracticeMode/OffLine", "wait 0.5");
        Assert.True(Shown(W + "NormalRun"));
        Assert.False(Shown(W + "PracticeMode"));
    }

    [Fact]
    public void IconManagerFocusOnOfflineSwapsItsImages()
    {
        Do("show IconManager");
        Assert.False(Shown(W + "IconManagerWindow/OfflineSelect"));
        Do($"focus {W}IconManagerWindow/Offline");
        Assert.True(Shown(W + "IconManagerWindow/OfflineSelect"));
        Assert.False(Shown(W + "IconManagerWindow/OfflineUnSelect"));
    }

    [Fact]
    public void TestWindowFocusOnShowFrame2LightsShowFrameSelect()
    {
        Do("show test");
        Assert.False(Shown(W + "test/FramePanel/ShowFrameSelect"));
        Do($"focus {W}test/FramePanel2/ShowFrame2");
        Assert.True(Shown(W + "test/FramePanel/ShowFrameSelect"));
    }
}
