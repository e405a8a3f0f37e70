/*
 * Reads and writes IStream<T0> values as lists. On read, a null token yields a null stream.
 * Otherwise the base reader runs: InvokeResolver places a new List<T0> in context.current, and
 * ApplyState2 appends each item to it. On write, the stream's view is handed to
 * ListSerializer<T0>.
 */
using System;
using System.Collections.Generic;

internal sealed class ListSequenceHandler<T0> : StateProcessor<IStream<T0>, T0>
{
    public ListSequenceHandler()
    {
    }

    internal override bool ShouldWriteNull()
    {
        return false;
    }

    public override bool IsCollectionType()
    {
        return true;
    }

    internal override bool TryReadItem(ref Reader2 reader, Type type, SerializationContext attributes, [Argument] ref CursorState context, out IStream<T0> value)
    {
        // Null is checked before the base reader runs, so no list is created for it.
        if (reader.PeekKind() == ValueKind2.Null)
        {
            value = default(IStream<T0>);
            return true;
        }

        return base.TryReadItem(ref reader, type, attributes, ref context, out value);
    }

    /// <summary>
    /// Relies on InvokeResolver having stored a List&lt;T0&gt; in context.current; the cast throws
    /// otherwise.
    /// </summary>
    protected override void ApplyState2(in T0 value, ref CursorState context)
    {
        ((List<T0>)context.current.Value).Add(value);
    }

    protected override void InvokeResolver(ref Reader2 reader, [Argument] ref CursorState context, SerializationContext attributes)
    {
        context.current.Value = new List<T0>();
    }

    internal sealed override bool IsListValued()
    {
        return true;
    }

    /// <summary>
    /// GetView must return an ItemList&lt;T0&gt; for this cast to succeed.
    /// </summary>
    protected override bool ProcessValue(ValueWriter reader, IStream<T0> value, SerializationContext attributes, ref WriteState context)
    {
        return ListSerializer<T0>.WriteItems(reader, (ItemList<T0>)value.GetView(), attributes, ref context);
    }
}
