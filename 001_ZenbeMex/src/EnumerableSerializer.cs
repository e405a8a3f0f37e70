/*
 * Reads and writes a non-generic enumerable type T0 as a sequence of objects. On read,
 * InvokeResolver puts a fresh List<object> into the cursor state and ApplyState2 appends each
 * element to it. On write, ProcessValue keeps the enumerator in the write state, so a call that
 * returns false resumes from the same element on the next call.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class EnumerableSerializer<T0> : StateProcessor<T0, object> where T0 : IEnumerable
{
    /// <summary>
    /// Computed once per closed type; when it is false, InvokeResolver calls Diagnostics2.awnq
    /// before building the list.
    /// </summary>
    private readonly bool isListAssignable = typeof(T0).IsAssignableFrom(typeof(List<object>));

    protected override void ApplyState2(in object value, ref CursorState state)
    {
        ((List<object>)state.current.dfgp).Add(value);
    }

    internal override bool IsLeaf()
    {
        return false;
    }

    protected override void InvokeResolver(ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context)
    {
        if (!this.isListAssignable)
        {
            Diagnostics2.awnq(this.acya(), ref reader, ref state);
        }
        state.current.dfgp = new List<object>();
    }

    protected override bool ProcessValue(ValueWriter writer, T0 value, SerializationContext context, ref WriteState state)
    {
        IEnumerator enumerator;
        // A null stored enumerator marks the first call. An empty sequence finishes at once with
        // true.
        if (state.ccdm.cvrx == null)
        {
            enumerator = value.GetEnumerator();
            state.ccdm.cvrx = enumerator;
            if (!enumerator.MoveNext())
            {
                return true;
            }
        }
        else
        {
            enumerator = state.ccdm.cvrx;
        }

        ElementReader2<object> elementReader = StateProcessor<T0, object>.GetCachedValue(ref state);
        do
        {
            if (JsonConverter.acyc(ref state, writer))
            {
                return false;
            }
            object item = enumerator.Current;
            if (!elementReader.deec(writer, in item, context, ref state))
            {
                return false;
            }
            state.ccdm.cvso();
        } while (enumerator.MoveNext());
        return true;
    }
}
