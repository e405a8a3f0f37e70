/*
 * Queues the callback on a thread-pool thread and returns without waiting. The callback and its
 * state travel as a tuple in the work item, so the delegate captures nothing and only unpacks the
 * tuple and invokes it.
 */
using System;
using System.Threading;

internal sealed class ThreadPoolDispatcher : Dispatcher
{
    public ThreadPoolDispatcher()
    {
    }

    public override void Dispatch(Action<object> callback, object state)
    {
        ThreadPool.QueueUserWorkItem(delegate (object item) {
            Tuple<Action<object>, object> pair = (Tuple<Action<object>, object>) item;
            pair.Item1(pair.Item2);
        }, Tuple.Create<Action<object>, object>(callback, state));
    }
}
