/*
 * Wraps one coroutine-returning delegate that ScenarioManager starts as a step.
 */
using System.Collections;

public class StepData
{
	public delegate IEnumerator StepMethod();
	
	// 执行的方法 返回协程
	public StepMethod method;
	
	public StepData(StepMethod method)
	{
		this.method = method;
	}
}
