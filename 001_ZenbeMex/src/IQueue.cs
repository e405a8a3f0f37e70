/*
 * Enumerable queue with Add, TryTake, IsEmpty and Count; when TryTake returns false, its out item
 * may be null.
 */
using System.Collections;
using System.Collections.Generic;

internal interface IQueue<T> : IEnumerable<T>, IEnumerable
{
    void Add(T item);

    bool TryTake([System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out T item);

    bool IsEmpty();

    int Count();

    int GetCountSafe(object state);
}
