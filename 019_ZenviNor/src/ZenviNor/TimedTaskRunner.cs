/*
 * Runs an action with a token that cancels when the caller's token does or after c milliseconds,
 * whichever comes first. b chooses between running inline and running on the thread pool, and in
 * both cases the linked token source is disposed once the action ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZenviNor
{
    internal sealed class TimedTaskRunner
    {
        internal static System.Threading.Tasks.Task RunWithTimeout(global::System.Action<System.Threading.CancellationToken> a, bool b, int c, System.Threading.CancellationToken d)
        {
            TaskState state = new TaskState();
            state.action = a;
            state.linkedSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(d);
            state.linkedSource.CancelAfter(c);
            if (b)
            {
                try
                {
                    state.action(state.linkedSource.Token);
                }
                finally
                {
                    state.linkedSource.Dispose();
                }
                return System.Threading.Tasks.Task.CompletedTask;
            }
            else
            {
                // Because the token is passed to Task.Run, a token already cancelled before the
                // task starts leaves the task cancelled without running the action.
                System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Run(state.RunAction, state.linkedSource.Token);
                // The continuation runs however the task ends, but the returned task is the
                // original one, so awaiting it does not wait for the disposal.
                task.ContinueWith(_ => state.linkedSource.Dispose(), System.Threading.Tasks.TaskScheduler.Default);
                return task;
            }
        }
        private sealed class TaskState
        {
            public global::System.Action<System.Threading.CancellationToken> action;
            public System.Threading.CancellationTokenSource linkedSource;
            internal void RunAction()
            {
                this.action(this.linkedSource.Token);
            }
        }
    }
}
