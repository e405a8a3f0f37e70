/*
 * Runs queued actions on the .NET thread pool, passing each action and its state together as a
 * single Tuple work-item state.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
using System.Threading;

internal sealed partial class ThreadPoolDispatcher : ActionDispatcher2
{
    public ThreadPoolDispatcher()
    {
    }

    public override void QueueAction(Action<object> action, object state)
    {
        // The WaitCallback is created once from the shared CallbackCache instance and reused from
        // the static field on later calls.
        ThreadPool.QueueUserWorkItem(CallbackCache.ThreadPoolCallback ?? (CallbackCache.ThreadPoolCallback = CallbackCache.Instance.ExecuteQueued), Tuple.Create(action, state));
    }

    [Serializable]
    private sealed partial class CallbackCache
    {
        public static readonly CallbackCache Instance = new CallbackCache();

        public static WaitCallback ThreadPoolCallback;

        public CallbackCache()
        {
        }
    }
}
