/*
 * Reads and writes Dictionary-derived collections one entry at a time. On read, each converted key
 * and value is stored into the dictionary held as the current frame's ReturnValue. On write,
 * TryWrite walks the dictionary's enumerator, writing each key and then its value. Its resumable
 * path can stop partway, park the enumerator in the current frame and return false, so that a
 * later call picks up at the same entry.
 */
using System.Collections.Generic;
#pragma warning disable 1591 // Disable XML documentation warnings

internal sealed class DictionaryConverter<T0, T1, T2> : DictionaryConverterBase<T0, T1, T2> where T0 : Dictionary<T1, T2>
{
    public DictionaryConverter()
    {
    }

    internal override bool IsNullableType => true;

    /// <summary>
    /// Indexer assignment means a key seen twice keeps the later value instead of throwing as Add
    /// would.
    /// </summary>
    protected override void ConvertValue(T1 key, in T2 item, SerializationContext context, ref WriterState state)
    {
        ((T0)state.Current.ReturnValue)[key] = item;
    }

    /// <summary>
    /// Writes the entries of the given dictionary, resuming from a saved enumerator when the write was suspended.
    /// </summary>
    protected internal override bool TryWrite(JsonWriter2 writer, T0 value, SerializationContext context,
        ref SerializationState state)
    {
        Dictionary<T1, T2>.Enumerator enumerator;
        // A null saved enumerator marks the first call for this dictionary; otherwise the
        // enumerator parked by a suspended call is reused, still on the entry being written.
        if (state.Current.CollectionEnumerator == null)
        {
            enumerator = value.GetEnumerator();
            // MoveNext runs here so both loops below can read Current before advancing; an empty
            // dictionary writes nothing and reports completion.
            if (!enumerator.MoveNext())
            {
                enumerator.Dispose();
                return true;
            }
        }
        else
        {
            enumerator = (Dictionary<T1, T2>.Enumerator)state.Current.CollectionEnumerator;
        }

        DelegateFactories typeData = state.Current.TypeInfo;
        if (firstAccessor == null)
            firstAccessor = AccessorConverter<T0, T1, T2>.ExtractAccessor<T1>(typeData.GetKeyTypeInfo());
        if (secondAccessor == null)
            secondAccessor = AccessorConverter<T0, T1, T2>.ExtractAccessor<T2>(typeData.GetElementTypeInfo());
        KeyValuePair<T1, T2> current;

        // This single pass cannot suspend: it is taken only when continuation is off, the value
        // converter reports IsOptional and the frame has no number handling.
        if (!state.SupportContinuation && secondAccessor.IsOptional() && !state.Current.NumberHandling.HasValue)
        {
            do
            {
                current = enumerator.Current;
                T1 key = current.Key;
                firstAccessor.WriteCheckedValue(writer, key, context, state.Current.IgnoreKeyPolicy);
                ConverterBase<T2> valueConverter = secondAccessor;
                current = enumerator.Current;
                valueConverter.WriteValue2(writer, current.Value, context);
            } while (enumerator.MoveNext());
        }
        else
        {
            do
            {
                if (ValueConverter2.IsDepthExceeded(ref state, writer))
                {
                    state.Current.CollectionEnumerator = enumerator;
                    return false;
                }

                // PropertyState records that this entry's key is already out, so a call resumed
                // after the value suspended writes only the value and does not repeat the key.
                if (state.Current.PropertyState < PropertyWriteState.KeyWritten)
                {
                    state.Current.PropertyState = PropertyWriteState.KeyWritten;
                    current = enumerator.Current;
                    T1 key = current.Key;
                    firstAccessor.WriteCheckedValue(writer, key, context, state.Current.IgnoreKeyPolicy);
                }

                current = enumerator.Current;
                T2 obj = current.Value;
                if (!secondAccessor.WriteCore(writer, in obj, context, ref state))
                {
                    state.Current.CollectionEnumerator = enumerator;
                    return false;
                }

                state.Current.EndDictionaryEntry();
            } while (enumerator.MoveNext());
        }

        enumerator.Dispose();
        return true;
    }
}

#pragma warning restore 1591 // Restore
