using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the steps in list order, one coroutine per step, tracked by index.
/// </summary>
public class ScenarioManager : MonoBehaviour
{
	public List<StepData> stepsList = new List<StepData>();

	private int currentStepIndex;
	
	private void Start()
	{
		
	}

	public void StartScenario()
	{
		// Always restarts from the first step, whatever step was current.
		currentStepIndex = 0; 
		ExecuteCurrentStep();
	}

	private void ExecuteCurrentStep()
	{
		// An index at or past the end starts nothing and only logs.
		if (currentStepIndex < stepsList.Count)
		{
			var currentStep = stepsList[currentStepIndex];
			StartCoroutine(currentStep.method());
		}
		else
		{
			Debug.Log("All steps executed.");
		}
	}

	public void NextStep() // 点击UI按钮调用
	{
		// The index stops one past the last step, so PreviousStep from there runs the last step.
		if (currentStepIndex < stepsList.Count) currentStepIndex++;
		ExecuteCurrentStep();
	}

	public void PreviousStep() // 点击UI按钮调用
	{
		// At the first step this does nothing.
		if (currentStepIndex > 0)
		{
			currentStepIndex--;
			ExecuteCurrentStep();
		}
	}
}
