/*
 * Reads and writes a Dictionary<T1,T2> for a resumable key/value serializer. ApplyValue stores
 * each read pair through the indexer, so a repeated key keeps its last value. Convert may stop
 * partway: it saves the enumerator in y.ccdm.cvrx and returns false, and a later call with the
 * same state continues from that pair. It returns true once every pair is written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
#nullable disable

internal sealed class DictionaryConverter<T0, T1, T2> : KeyValueIterator<T0, T1, T2> where T0 : Dictionary<T1, T2>
{
    public DictionaryConverter()
    {
    }

    [SpecialName]
    internal override bool IsKeyValueMapping()
    {
        return true;
    }

    protected override void ApplyValue(T1 d, in T2 e, SerializationContext x, ref CursorState y)
    {
        ((Dictionary<T1, T2>) (object) y.current.dfgp)[d] = e;
    }

    protected internal override bool Convert(ValueWriter d, T0 e, SerializationContext x, ref WriteState y)
    {
        Dictionary<T1, T2>.Enumerator enumerator;
        // A null cvrx marks the first call for this dictionary. An empty dictionary finishes at
        // once and returns true.
        if (y.ccdm.cvrx == null)
        {
            enumerator = e.GetEnumerator();
            if (!enumerator.MoveNext())
            {
                enumerator.Dispose();
                return true;
            }
        }
        else
            enumerator = (Dictionary<T1, T2>.Enumerator) y.ccdm.cvrx;
        CallState callState = y.ccdm.cvsc;
        if (esur == null)
            esur = ConverterBase3<T0, T1, T2>.GetConverter<T1>(callState.drio());
        if (esus == null)
            esus = ConverterBase3<T0, T1, T2>.GetConverter<T2>(callState.drin());
        KeyValuePair<T1, T2> keyValuePair;
        // When ccdy is false, acyg() holds and cvsm has no value, all pairs are written in one
        // pass with no point where the write can suspend.
        if (!y.ccdy && esus.acyg() && !y.ccdm.cvsm.HasValue)
        {
            do
            {
                keyValuePair = enumerator.Current;
                T1 key = keyValuePair.Key;
                esur.adps(d, key, x, y.ccdm.cvsb);
                keyValuePair = enumerator.Current;
                esus.WriteValue(d, keyValuePair.Value, x);
            }
            while (enumerator.MoveNext());
        }
        else
        {
            do
            {
                if (JsonConverter.acyc(ref y, d))
                {
                    y.ccdm.cvrx = enumerator;
                    return false;
                }
                // cvsg below 2 means this pair's key is not yet written. Setting it to 2 before
                // writing lets a resumed call skip the key rather than write it twice.
                if ((byte) y.ccdm.cvsg < 2)
                {
                    y.ccdm.cvsg = (BindingState) 2;
                    keyValuePair = enumerator.Current;
                    T1 key = keyValuePair.Key;
                    esur.adps(d, key, x, y.ccdm.cvsb);
                }
                keyValuePair = enumerator.Current;
                T2 data = keyValuePair.Value;
                // False means the value is unfinished, so the enumerator is kept and the same pair
                // is resumed later.
                if (!esus.deec(d, data, x, ref y))
                {
                    y.ccdm.cvrx = enumerator;
                    return false;
                }
                // Runs only after both key and value of a pair are fully written.
                y.ccdm.cvsp();
            }
            while (enumerator.MoveNext());
        }
        enumerator.Dispose();
        return true;
    }
}
