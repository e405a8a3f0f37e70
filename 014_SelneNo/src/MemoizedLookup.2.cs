/*
 * Wraps a converter so that each distinct input is converted only once. Convert looks the input up
 * in a dictionary; on a miss it calls the wrapped converter, stores the result and returns it.
 */
using System;

internal sealed class MemoizedLookup<T0, T1> : IConverter2<T0, T1>
{
    readonly System.Collections.Generic.Dictionary<T0, T1> memoizationDict;
    readonly IConverter2<T0, T1> originalFunc;

    public MemoizedLookup(IConverter2<T0, T1> originalFunc)
    {
        this.memoizationDict = new System.Collections.Generic.Dictionary<T0, T1>();
        this.originalFunc = originalFunc;
    }

    /// <summary>
    /// Inputs that this comparer treats as equal share one cached result.
    /// </summary>
    public MemoizedLookup(IConverter2<T0, T1> originalFunc, System.Collections.Generic.IEqualityComparer<T0> comparer)
    {
        this.memoizationDict = new System.Collections.Generic.Dictionary<T0, T1>(comparer);
        this.originalFunc = originalFunc;
    }

    public T1 Convert(T0 param)
    {
        T1 result;
        if (this.memoizationDict.TryGetValue(param, out result))
        {
            return result;
        }

        result = this.originalFunc.Convert(param);
        this.memoizationDict.Add(param, result);
        return result;
    }
}
