/*
 * Collects items of T1 into a List<T1> that stands as the T0 container. InitializeContainer must
 * run first, since WriteItem casts state.current.dfgp back to List<T1> and appends to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ListCollector<T0, T1> : CollectorBase<T0, T1>
where T0 : IEnumerable<T1>
{
    /// <summary>
    /// Computed once per instance; when a List&lt;T1&gt; cannot be assigned to T0,
    /// InitializeContainer reports through Diagnostics2.awnq and still creates the list.
    /// </summary>
    private readonly Boolean isListCompatible =
    typeof(T0).IsAssignableFrom(typeof(List<T1>));

    public ListCollector()
    {
    }

    protected override void WriteItem(in T1 item, ref CursorState state)
    {
        ((List<T1>)state.current.dfgp).Add(item);
    }

    internal override Boolean IsSingleValued()
    {
        return false;
    }

    protected override void InitializeContainer(ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context)
    {
        if (!isListCompatible)
        {
            Diagnostics2.awnq(acya(), ref reader, ref state);
        }
        state.current.dfgp =
        new List<T1>();
    }
}
