/*
 * Plays the drill through the scene from the program's start: choosing a mode, the intro, twenty
 * steps answered by pressing icons, the score, the exam clock and the exit panel. Practice
 * (Offline) and exam (InKind) charge wrong picks differently: a step is worth 5 points less one
 * per wrong pick, floored at zero in practice but not in the exam. Exam runs send records to a
 * local platform server, and Records reads them back while running frames.
 */
using System;
using System.Linq;
using System.Threading;
using DltFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start, the practice drill, the exam drill and the exit, through the program's start.</summary>
public class DrillTests : SceneTest
{
    const string Run = "Canvas/Windows/NormalRun/";
    /// <summary>
    /// Its Url is handed to the scene through PlatformUrl, and its Records list is what
    /// Records(count) polls.
    /// </summary>
    readonly CloudPlatformServer platform = new CloudPlatformServer();

    protected override string PlatformUrl => platform.Url;

    public override void Dispose()
    {
        platform.Dispose();
        base.Dispose();
    }

    static new string Text(string path) => At(path).GetComponent<Text>().text;

    void Pick(int icon) => Do($"press ControlCanvas/IconManager/{icon}/{icon}Gam", "wait 1");

    /// <summary>
    /// One right icon per step. With Pick's own 1 s, each step gets 40 s of game time, and twenty
    /// steps at 5 points each make the 100 shown on the end panel.
    /// </summary>
    void PickAllTwentyRight()
    {
        foreach (int icon in new[] { 2, 8, 12, 7, 2, 6, 2, 9, 11, 3, 3, 3, 2, 4, 2, 10, 2, 5, 6, 1 })
        {
            Pick(icon);
            Do("wait 39");
        }
    }

    /// <summary>
    /// 22 s covers the intro, after which Step 1's Sure is available; then 12 s more after Sure
    /// before the first pick.
    /// </summary>
    void ChooseAndStart(string mode) => Do($"press Canvas/Windows/ModelSelect/{mode}", "wait 22", $"press {Run}Step_1/Sure", "wait 12");

    /// <summary>
    /// Requests to the server finish off the frame loop, and coroutines see them only in frames. So
    /// each try sleeps 10 ms and runs one 0.02 s frame, for up to 500 tries. If too few records
    /// arrive, this returns a shorter array and the caller's checks fail.
    /// </summary>
    string[] Records(int count)
    {
        for (int i = 0; i < 500 && platform.Records.Count < count; i++)
        {
            Thread.Sleep(10);
            EngineLoop.RunFrame(0.02f);
        }
        lock (platform.Records) return platform.Records.ToArray();
    }

    [Fact]
    public void StartShowsModelSelectAndOfflineLeadsThroughTheIntro()
    {
        Assert.True(At("Canvas/Windows/ModelSelect").activeInHierarchy);
        Assert.False(At("EnvMove").activeSelf);

        Do("press Canvas/Windows/ModelSelect/Offline", "wait 0.5");
        Assert.Equal(OperationModel.Offline, ListenerFrameComponent.Instance.modelSelect.GetOperationModel());
        Assert.False(At("Canvas/Windows/ModelSelect").activeSelf);
        Assert.True(At(Run.TrimEnd('/')).activeSelf);
        Assert.Equal("ButtonUnpress", ListenerFrameComponent.Instance.buttonAudioSceneComponent.audioSource.clip.name);
        Assert.False(At(Run + "Step_1/SureNoSelect").activeSelf);

        Do("wait 22");
        Assert.EndsWith("(请点击确认按钮开始安全演练)", Text(Run + "Step_1/Step1ShowTe"));
        Assert.True(At(Run + "Step_1/SureNoSelect").activeSelf);
        Assert.True(At(Run + "Step_1/ReturnNoSelect").activeSelf);

        Do($"press {Run}Step_1/Return", "wait 0.5");
        Assert.True(At("Canvas/Windows/ModelSelect").activeSelf);

        Do("press Canvas/Windows/ModelSelect/Offline", "wait 22");
        Assert.Equal(2, IntrosPlayed);
    }

    [Fact]
    public void PracticeRightPickScoresWrongPickCostsOneDownToZero()
    {
        ChooseAndStart("Offline");
        var walker = At("Env/char_yd_wczg").transform;
        Assert.True(Vector3.Distance(new Vector3(-11.88f, -3.024448f, 2.33f), walker.localPosition) < 0.01f);
        Assert.True(At("Env/tx6").activeSelf);

        Pick(2);
        Assert.Equal("得分：5", Text(Run + "Background/praScore"));
        Do("wait 39");
        // In step 2 the wrong 5 costs one point and the right 8 ends the step, so the score is 5 +
        // (5 − 1) = 9.
        Pick(5);
        Pick(8);
        Assert.Equal("得分：9", Text(Run + "Background/praScore"));

        Do("wait 39");
        // In step 3, six wrong picks exceed the step's 5 points, so the step floors at 0 and the
        // score stays at 9.
        for (int i = 0; i < 6; i++) Pick(2);
        Pick(12);
        Assert.Equal("得分：9", Text(Run + "Background/praScore"));
    }

    [Fact]
    public void PracticeDrillEndsWithTheEndPanelAndCompleteResetsTheScene()
    {
        ChooseAndStart("Offline");
        PickAllTwentyRight();
        Assert.True(At(Run + "EndProcess").activeSelf);
        Assert.Equal("得分：100", Text(Run + "EndProcess/endText"));
        Assert.Equal("119", Text(Run + "Dialog/Phone/PhoneImg/PhoneNum"));

        Do($"press {Run}EndProcess/Complete", "wait 0.5");
        Assert.True(At("Canvas/Windows/ModelSelect").activeSelf);
        Assert.False(At("Env").activeSelf);
        Assert.False(At("Env/char_yd_wczg").activeSelf);
        Assert.Equal(new Vector3(0, -3.024448f, 0), At("Env/char_yd_wczg").transform.localPosition);
    }

    [Fact]
    public void ExamWrongPicksHaveNoFloorAndEachRightPickIsReported()
    {
        ChooseAndStart("InKind");
        Assert.StartsWith("计时：29:", Text(Run + "Background/Time"));
        Pick(2);
        Do("wait 39");
        // With no floor, step 2 gives 5 − 6 = −1, so the total reported after the right 8 is 5 − 1
        // = 4.
        for (int i = 0; i < 6; i++) Pick(5);
        Pick(8);
        string[] records = Records(2);
        Assert.Contains("\"score\":\"5.00\"", records[0]);
        Assert.Contains("\"score\":\"4.00\"", records[1]);
    }

    /// <summary>
    /// The text is a three-character label followed by MM:SS, so one ending in 29:48 gives 29 × 60
    /// + 48 = 1788.
    /// </summary>
    static int Seconds(string timer) => int.Parse(timer.Substring(3, 2)) * 60 + int.Parse(timer.Substring(6, 2));

    [Fact]
    public void ASecondExamRunHasOneTimerAFreshScoreAndOneChargePerWrongPick()
    {
        ChooseAndStart("InKind");
        Pick(2);
        Do($"press {Run}Background/End", "wait 0.5", $"press {Run}ExitProcess/Bg/HintExit", "wait 0.5");

        ChooseAndStart("InKind");
        int before = Seconds(Text(Run + "Background/Time"));
        Do("wait 10");
        // Ten seconds of game time must take exactly 10 off the clock; a timer left over from the
        // first run would make it 20.
        Assert.Equal(10, before - Seconds(Text(Run + "Background/Time")));

        // With a fresh total, one wrong pick gives 5 − 1 = 4. A score carried over from the first
        // run would give 9, and a doubled charge would give 3.
        Pick(5);
        Pick(2);
        string[] records = Records(2);
        Assert.Contains("\"score\":\"5.00\"", records[0]);
        Assert.Contains("\"score\":\"4.00\"", records[1]);
    }

    [Fact]
    public void ExamCompletedReportsTheFinalScore()
    {
        ChooseAndStart("InKind");
        PickAllTwentyRight();
        Assert.True(At(Run + "EndProcess").activeSelf);
        // Twenty pick records plus one more, which is found by its escaped marker text and its
        // score.
        Assert.Contains(Records(21), r => r.Contains("\\u6210\\u7EE9\\u63D0\\u4EA4") && r.Contains("\"score\":\"5.00\""));
    }

    [Fact]
    public void ExamTimeOutEndsTheExamAndReportsTheFinalScore()
    {
        ChooseAndStart("InKind");
        Pick(2);
        Do("wait 1800");
        Assert.Equal("计时：00:00", Text(Run + "Background/Time"));
        Assert.Equal("考试已结束！", Text("Canvas/HintText"));
        Assert.True(At(Run + "EndProcess").activeSelf);
        Assert.Contains(Records(2), r => r.Contains("\\u6210\\u7EE9\\u63D0\\u4EA4") && r.Contains("\"score\":\"0.00\""));
    }

    [Fact]
    public void EndOpensTheExitPanelCancelClosesItExitReturnsToModelSelect()
    {
        ChooseAndStart("Offline");
        Do($"press {Run}Background/End", "wait 0.5");
        Assert.True(At(Run + "ExitProcess").activeSelf);
        Do($"press {Run}ExitProcess/Bg/HIntCancel", "wait 0.5");
        Assert.False(At(Run + "ExitProcess").activeSelf);
        Do($"press {Run}Background/End", "wait 0.5", $"press {Run}ExitProcess/Bg/HintExit", "wait 0.5");
        Assert.True(At("Canvas/Windows/ModelSelect").activeSelf);
        Assert.False(At("Env").activeSelf);
    }
}
