/*
 * Tests ScenarioManager without a scene on a reset EngineLoop, using three steps that record their
 * names, and checks that steps run in list order and that stepping before the first or past the
 * last runs nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The scenario runner on its own: list order, and the ends of the list.</summary>
public class ScenarioRunnerTests : IDisposable
{
    readonly List<string> ran = new List<string>(), log = new List<string>();
    /// <summary>
    /// Kept so Dispose can restore the previous Debug sink after this test has captured the log.
    /// </summary>
    readonly Action<string> sink = Debug.Sink;
    readonly ScenarioManager runner;

    public ScenarioRunnerTests()
    {
        EngineLoop.Reset();
        Debug.Sink = log.Add;
        runner = new GameObject("Scenario").AddComponent<ScenarioManager>();
        // Each lambda captures its own name, because a foreach variable is fresh on every
        // iteration.
        foreach (string name in new[] { "a", "b", "c" }) runner.stepsList.Add(new StepData(() => Step(name)));
    }

    public void Dispose() => Debug.Sink = sink;

    IEnumerator Step(string name)
    {
        // Recorded before the first yield; the last two tests read ran without running EngineLoop,
        // so starting a step records its name at once.
        ran.Add(name);
        yield return null;
    }

    [Fact]
    public void StepsRunInListOrder()
    {
        runner.StartScenario();
        runner.NextStep();
        runner.NextStep();
        EngineLoop.Run(0.1f);
        Assert.Equal(new[] { "a", "b", "c" }, ran);
    }

    [Fact]
    public void PreviousStepAtTheFirstStepRunsNothing()
    {
        runner.StartScenario();
        runner.PreviousStep();
        Assert.Equal(new[] { "a" }, ran);
        runner.NextStep();
        runner.PreviousStep();
        Assert.Equal(new[] { "a", "b", "a" }, ran);
    }

    [Fact]
    public void NextStepPastTheLastRunsNothing()
    {
        runner.StartScenario();
        runner.NextStep();
        runner.NextStep();
        runner.NextStep();
        Assert.Equal(new[] { "a", "b", "c" }, ran);
        Assert.Contains("All steps executed.", log);
    }
}
