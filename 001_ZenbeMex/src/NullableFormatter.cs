/*
 * Wraps a converter for a value type T so that it reads and writes T?. Every non-null value is
 * sent to the inner converter, while a null token or a missing value is handled here. Both the
 * resumable Try methods and the direct read and write methods follow this split. The type reports
 * itself as nullable and takes its simple or complex kind from the inner converter.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class NullableFormatter<T> : ElementReader2<T?> where T : struct
{
    private readonly ElementReader2<T> inner;

    public NullableFormatter(ElementReader2<T> innerFormatter)
    {
        inner = innerFormatter;
        // Copies the inner converter's strategy, direct-access and read-ahead settings so the
        // wrapper reports the same ones.
        SetStrategy(innerFormatter.GetStrategy());
        SetDirectAccess(innerFormatter.GetDirectAccess());
        SetReadAhead(innerFormatter.GetReadAhead());
    }

    [SpecialName]
    internal override Type GetValueType()
    {
        // Reports the underlying T, not T?.
        return typeof(T);
    }

    [SpecialName]
    internal override JsonConverter GetInnerFormatter()
    {
        return inner;
    }

    [SpecialName]
    public override bool IsNullable()
    {
        return true;
    }

    [SpecialName]
    internal override bool IsSimpleValue()
    {
        return inner.IsSimpleValue();
    }

    [SpecialName]
    internal override bool IsComplexValue()
    {
        return inner.IsComplexValue();
    }

    internal override bool TryReadValue(ref Reader2 reader, Type typeToConvert, SerializationContext context, [Argument] ref CursorState state, out T? value)
    {
        // A null token counts as null only when the state has nothing pending. While a read is
        // being resumed, the token goes to the inner converter instead.
        if (!state.HasPending() && reader.GetTokenKind() == ValueKind2.Null)
        {
            value = null;
            return true;
        }
        CallState previousState = state.current.callState;
        // The call state is advanced for the inner read and put back on both success and failure,
        // so the caller's frame keeps its own value.
        state.current.callState = state.current.callState.Next();
        T item;
        if (inner.TryReadValue(ref reader, typeof(T), context, ref state, out item))
        {
            value = item;
            state.current.callState = previousState;
            return true;
        }
        state.current.callState = previousState;
        value = null;
        return false;
    }

    internal override bool TryWriteValue(ValueWriter writer, T? value, SerializationContext context, ref WriteState state)
    {
        if (!value.HasValue)
        {
            writer.WriteNull();
            return true;
        }
        state.Current.ActiveInfo = state.Current.Info.Next().Element;
        T item = value.Value;
        return inner.TryWriteCore(writer, in item, context, ref state);
    }

    public override T? ReadValue(ref Reader2 reader, Type typeToConvert, SerializationContext context)
    {
        if (reader.GetTokenKind() == ValueKind2.Null)
        {
            return null;
        }
        // The inner converter is always asked for typeof(T), whatever typeToConvert was given.
        return inner.ReadValue(ref reader, typeof(T), context);
    }

    public override void WriteValue(ValueWriter writer, T? value, SerializationContext context)
    {
        if (!value.HasValue)
        {
            writer.WriteNull();
            return;
        }
        inner.WriteValue(writer, value.Value, context);
    }

    internal override T? ReadTypedValue(ref Reader2 reader, SchemaContext schema, SerializationContext context)
    {
        if (reader.GetTokenKind() == ValueKind2.Null)
        {
            return null;
        }
        return inner.ReadTypedValue(ref reader, schema, context);
    }

    internal override void WriteTypedValue(ValueWriter writer, T? value, SchemaContext schema)
    {
        if (!value.HasValue)
        {
            writer.WriteNull();
            return;
        }
        inner.WriteTypedValue(writer, value.Value, schema);
    }
}
