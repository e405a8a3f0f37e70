/*
 * Reads and writes Filter<T0> values as lists. A null token reads as the default value. Otherwise
 * the base reader runs: it starts a new List<T0> in the cursor state and adds each item to it.
 * Writing emits the items returned by GetItems.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ListSerializer<T0> : StateProcessor<Filter<T0>, T0>
{
    internal override bool IsSingleValue()
    {
        return false;
    }

    public override bool IsNullable()
    {
        return true;
    }

    internal override bool TryReadValue(ref Reader2 reader, Type type, SerializationContext context, [Argument] ref CursorState state, out Filter<T0> value)
    {
        if (reader.GetTokenType() == ValueKind2.Null)
        {
            value = default(Filter<T0>);
            return true;
        }

        return base.TryReadValue(ref reader, type, context, ref state, out value);
    }

    /// <summary>
    /// Casts the list that InvokeResolver stored in state.current, so items can be added only after
    /// InvokeResolver has run.
    /// </summary>
    protected override void ApplyState2(in T0 item, ref CursorState state)
    {
        ((System.Collections.Generic.List<T0>)state.current.Value).Add(item);
    }

    protected override void InvokeResolver(ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context)
    {
        state.current.Value = new System.Collections.Generic.List<T0>();
    }

    internal sealed override bool IsListType()
    {
        return true;
    }

    protected override bool ProcessValue(ValueWriter writer, Filter<T0> value, SerializationContext context, ref WriteState state)
    {
        return ListSerializer<T0>.WriteItems(writer, value.GetItems(), context, ref state);
    }
}
