/*
 * Scene component whose StartComponent appends Step1, wrapped in StepData, to the assigned
 * ScenarioManager's list; each step yields one frame.
 */
using System.Collections;
using System.Collections.Generic;
using DltFramework;
using UnityEngine;

public class StepMethods : SceneComponent
{
	public ScenarioManager scenarioManager;
	
	public override void EndComponent()
	{
	}

	public override void StartComponent()
	{
		scenarioManager.stepsList.Add(new StepData(Step1));
	}

	public IEnumerator Step1()
	{
		yield return null;
	}
	
	public IEnumerator Step2()
	{
		yield return null;
	}
}
