/*
 * Collects items into a temporary List<T1> kept in state.bwei.cpcm, then swaps that list for a T0
 * built by a factory taken from state.bwei.cpcn.elbd(). Calls have to come in order: Initialize,
 * then Append for each item, then Finish. Append casts cpcm to List<T1>, so Initialize must run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// An aggregation method with a list of items.
/// </summary>
internal class ListConverter2<T0, T1> : EnumerableProcessor<T0, T1> where T0 : System.Collections.Generic.IEnumerable<T1>
{
    public ListConverter2()
    {
        // do nothing
    }
    protected override sealed void Append(in T1 input, ref WriterState state)
    {
        ((List<T1>)state.bwei.cpcm).Add(input);
    }

    internal override sealed bool IsTerminal => false;

    internal override bool IsStructural => false;

    protected override sealed void Initialize(ref ValueReader context, [CollectionBuilder] ref WriterState state, SerializationContext serializationContext)
    {
        state.bwei.cpcm = new List<T1>();
    }

    internal override sealed bool IsEnumerable => true;

    protected override sealed void Finish(ref WriterState state, SerializationContext serializationContext)
    {
        // The stored factory must be a Func<IEnumerable<T1>, T0>; otherwise this cast throws
        // InvalidCastException.
        Func<IEnumerable<T1>, T0> factory = (Func<IEnumerable<T1>, T0>) state.bwei.cpcn.elbd();
        state.bwei.cpcm = factory((List<T1>)state.bwei.cpcm);
    }
}
