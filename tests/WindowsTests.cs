/*
 * Opens windows by name through the host and checks what is shown: which window PracticeMode's two
 * buttons leave visible and how often the intro plays, and that focusing a button shows its Select
 * image and hides its UnSelect image.
 */
using Xunit;

/// <summary>PracticeMode and the generated windows' focus images.</summary>
public class WindowsTests : SceneTest
{
    const string W = "Canvas/Windows/";

    [Fact]
    public void PracticeModeOffLineAndEntityEachStartTheRunOnce()
    {
        Do("show PracticeMode", $"press {W}PracticeMode/OffLine", "wait 0.5");
        Assert.True(Shown(W + "NormalRun"));
        Assert.False(Shown(W + "PracticeMode"));
        // The 22 s wait lets the intro narration finish, since IntrosPlayed counts only finished
        // playbacks.
        Do("wait 22");
        Assert.Equal(2, IntrosPlayed); // one press: NormalRun's Init and the menu each start the intro

        Do($"press {W}NormalRun/Step_1/Return", "wait 0.5", "show PracticeMode", $"press {W}PracticeMode/Entity", "wait 22");
        Assert.True(Shown(W + "NormalRun"));
        // Entity adds the same two playbacks after the Step_1 Return press.
        Assert.Equal(4, IntrosPlayed);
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
    public void TestWindowFocusOnShowFrame2SwapsItsOwnImages()
    {
        Do("show test");
        Assert.False(Shown(W + "test/FramePanel2/ShowFrameSelect2"));
        Do($"focus {W}test/FramePanel2/ShowFrame2");
        Assert.True(Shown(W + "test/FramePanel2/ShowFrameSelect2"));
        Assert.False(Shown(W + "test/FramePanel2/ShowFrameUnSelect2"));
        // Focusing a button on the second panel leaves the first panel's Select image hidden.
        Assert.False(Shown(W + "test/FramePanel/ShowFrameSelect"));
    }
}
