/*
 * Pairs a step name with an integer score, in a serializable class set through its constructor.
 */
using System;

namespace off
{
    /// <summary>
    /// 步骤名与分数
    /// </summary>
    [Serializable]
    public class StepScoreData
    {
        public string stepName;
        public int score;

        public StepScoreData(string stepName, int score)
        {
            this.stepName = stepName;
            this.score = score;
        }
    }
}
