/*
 * Fills a new Dictionary<TKey, TValue>, held in state.d.m, for a TCollection that is a read-only
 * dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class pFd<TCollection, TKey, TValue> : dFd<TCollection, TKey, TValue> where TCollection : IReadOnlyDictionary<TKey, TValue>
{
    /// <summary>
    /// True when a Dictionary&lt;TKey, TValue&gt; can be assigned to TCollection. When false,
    /// qFI.pr is called with QFViFY() before the dictionary is created.
    /// </summary>
    private readonly bool isDictionaryAssignable = typeof(TCollection).IsAssignableFrom(typeof(Dictionary<TKey, TValue>));

    [SpecialName]
    internal override bool QFViFX()
    {
        return false;
    }

    /// <summary>
    /// Uses the indexer, so a repeated key overwrites the earlier value.
    /// </summary>
    protected override void ZFViFc(TKey key, in TValue value, GFN options, ref jFV state)
    {
        ((Dictionary<TKey, TValue>)state.d.m)[key] = value;
    }

    protected override void ZFViFn(ref DFI reader, [HFG] ref jFV state)
    {
        if (!this.isDictionaryAssignable)
        {
            qFI.pr(QFViFY(), ref reader, ref state);
        }
        state.d.m = new Dictionary<TKey, TValue>();
    }
}
