// Stand-in for UniTask (Cysharp.Threading.Tasks): Delay completes on the engine's game time and
// goes on on the engine's loop.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
        readonly float seconds;

        UniTask(float seconds) => this.seconds = seconds;

        public static UniTask Delay(int millisecondsDelay) => new UniTask(millisecondsDelay / 1000f);
        public static UniTask Delay(TimeSpan delayTimeSpan) => new UniTask((float)delayTimeSpan.TotalSeconds);

        /// <summary>
        /// The wait counts from GetAwaiter here, whereas UniTask starts counting when Delay is
        /// called.
        /// </summary>
        public Awaiter GetAwaiter() => new Awaiter(Time.time + seconds);

        public readonly struct Awaiter : INotifyCompletion
        {
            readonly float due;

            internal Awaiter(float due) => this.due = due;

            public bool IsCompleted => false;
            public void GetResult()
            {
            }
            public void OnCompleted(Action continuation) => EngineLoop.Schedule(due, continuation);
        }
    }
}
