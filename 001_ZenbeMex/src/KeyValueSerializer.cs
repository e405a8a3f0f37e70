/*
 * Writes each key/value pair of an enumerable of pairs into a buffer and can stop partway when the
 * buffer needs room. The enumerator and a per-pair progress marker live in the shared run state,
 * so a later call resumes at the same pair. The key and value serializers are resolved once from
 * the state's serialization context and cached in fields.
 */
using System.Collections.Generic;

/// <summary>
/// Serializes dictionaries.
/// </summary>
internal abstract partial class KeyValueSerializer<T0, T1, T2> : SerializerBase<T0, T1, T2> where T0 : IEnumerable<KeyValuePair<T1, T2>>
{
    protected KeyValueSerializer()
    {
    }

    internal override bool IsSatisfied()
    {
        return true;
    }

    protected internal override bool WriteEntries(WriteContext bufferOutput, T0 value, ConvertContext output, ref RunState state)
    {
        IEnumerator<KeyValuePair<T1, T2>> enumerator;
        // A null stored iterator means this is the first call for this value. The enumerator is
        // stored before the first MoveNext, so an empty collection disposes it and returns true at
        // once.
        if (state.Write.JoinSourceIterator == null)
        {
            enumerator = value.GetEnumerator();
            state.Write.JoinSourceIterator = enumerator;

            if (!enumerator.MoveNext())
            {
                enumerator.Dispose();
                return true;
            }
        }
        else
        {
            enumerator = (IEnumerator<KeyValuePair<T1, T2>>)state.Write.JoinSourceIterator;
        }

        Descriptor2 serializationContext = state.Write.BinarySerializationContext;
        // Both serializers are looked up lazily and kept for later calls, so the lookup runs only
        // while a field is still null.
        if (elem_ == null)
        {
            elem_ = GetDep<T1>(serializationContext.GetKeyType());
        }

        if (elm_ == null)
        {
            elm_ = GetDep<T2>(serializationContext.GetValueType());
        }

        do
        {
            // A true result means the buffer must be flushed first. Returning false leaves the
            // enumerator on the current pair for the resumed call.
            if (ElementHandle.EnsureBufferWriteSize(ref state, bufferOutput))
            {
                return false;
            }

            // The key is marked as written before it is saved. If the value save below returns
            // false, the resumed call skips the key and writes only the value.
            if (state.Write.PrimitiveAssignmentIndex < RecordKind2.KeyWritten)
            {
                state.Write.PrimitiveAssignmentIndex = RecordKind2.KeyWritten;
                T1 k = enumerator.Current.Key;
                elem_.Save(bufferOutput, k, output, state.Write.Stack);
            }

            T2 v = enumerator.Current.Value;
            if (!elm_.Save(bufferOutput, in v, output, ref state))
            {
                return false;
            }

            // Per-item progress is reset here, so the next pair's key is written again.
            state.Write.StartOfArrayIndexNextItem();
        }
        while (enumerator.MoveNext());

        // All items are saved.
        enumerator.Dispose();
        return true;
    }
}
