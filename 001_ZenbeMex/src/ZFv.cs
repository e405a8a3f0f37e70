/*
 * Wraps a required dictionary and, on each v() call, snapshots its entries in CopyTo order into a
 * new array of qFv wrappers; a null dictionary throws at construction.
 */
using System;
using System.Collections.Generic;

internal sealed class ZFv<T0, T1>
{
    private readonly IDictionary<T0, T1> dictionary;

    public ZFv(IDictionary<T0, T1> dictionary)
    {
        this.dictionary = dictionary ?? throw new ArgumentNullException("map");
    }

    public qFv<T0, T1>[] v()
    {
        KeyValuePair<T0, T1>[] entries = new KeyValuePair<T0, T1>[this.dictionary.Count];
        this.dictionary.CopyTo(entries, 0);
        qFv<T0, T1>[] result = new qFv<T0, T1>[entries.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new qFv<T0, T1>(entries[i]);
        }
        return result;
    }
}
