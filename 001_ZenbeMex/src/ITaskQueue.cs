/*
 * Enqueues actions with state under a short token, reports status, and cancels by token.
 */
using System;

internal interface ITaskQueue
{
    QueueItemStatus GetStatus(short token);

    void Enqueue(Action<object> action, object state, short token, QueueOptions options);

    void Cancel(short token);
}
