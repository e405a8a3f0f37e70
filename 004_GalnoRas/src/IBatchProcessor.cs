/*
 * Disposable batch of indexed items. Callers register integer-argument handlers for progress,
 * completion, error and cancellation, enumerate the indices, and fetch each item and its state by
 * index.
 */
using System;
using System.Collections.Generic;

internal interface IBatchProcessor : IDisposable
{
    void OnProgress(Action<int> handler);

    void OnComplete(Action<int> handler);

    void OnError(Action<int> handler);

    void OnCancel(Action<int> handler);

    IEnumerable<int> GetIndices();

    ISocketHost GetItem(int index);

    AsyncDataSender GetItemState(int index);
}
