/*
 * Serializes T0 by converting it to T1 with toInner and handing it to an inner serializer for T1;
 * reading converts back with fromInner. A null T0 is written through writer.enjz, and a Null token
 * reads back as null without calling the inner serializer. GetTargetType reports T1, not T0.
 */
using System;

internal sealed class ConvertingSerializer<T0, T1> : ElementReader2<T0> where T0 : class
{
    private readonly ElementReader2<T1> inner;

    private readonly Func<T0, T1> toInner;

    private readonly Func<T1, T0> fromInner;

    internal override Type GetTargetType()
    {
        return typeof(T1);
    }

    internal override JsonConverter GetInnerSerializer()
    {
        return inner;
    }

    public override bool IsCustomDefault()
    {
        return true;
    }

    internal override bool TryReadValueCore(ref Reader2 reader, Type type, SerializationContext context, [ArgumentAttribute] ref CursorState state, out T0 value)
    {
        // The null shortcut applies only when no resumable read is pending. A resumed read always
        // goes through the inner serializer.
        if (!state.HasPending() && reader.duyf() == ValueKind2.Null)
        {
            value = null;
            return true;
        }
        // Before handing off, sets the current frame's dfgi from fkho of its dfgq.drin().
        state.current.dfgi = state.current.dfgq.drin().fkho;
        if (inner.TryReadWithState(ref reader, typeof(T1), context, ref state, out var innerValue, out var ignored))
        {
            value = fromInner(innerValue);
            return true;
        }
        // A false result means the inner read did not finish, and value is left null.
        value = null;
        return false;
    }

    internal override bool TryWriteValueCore(ValueWriter writer, T0 value, SerializationContext context, ref WriteState state)
    {
        if (value == null)
        {
            writer.enjz();
            return true;
        }
        T1 val = toInner(value);
        state.ccdm.cvsa = state.ccdm.cvsc.drin().fkho;
        return inner.WriteWithState(writer, in val, context, ref state);
    }

    public override void WriteValue(ValueWriter writer, T0 value, SerializationContext context)
    {
        if (value == null)
        {
            writer.enjz();
            return;
        }
        T1 converted = toInner(value);
        inner.WriteValue(writer, converted, context);
    }

    /// <summary>
    /// Unlike TryReadValueCore, this path does not check for pending state and passes the caller's
    /// type, not typeof(T1), to the inner serializer.
    /// </summary>
    public override T0 ReadValue(ref Reader2 reader, Type type, SerializationContext context)
    {
        if (reader.duyf() == ValueKind2.Null)
        {
            return null;
        }
        T1 t = inner.ReadValue(ref reader, type, context);
        return fromInner(t);
    }
}
