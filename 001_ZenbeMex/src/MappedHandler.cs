/*
 * Serializes struct T0 through an inner T1 converter, mapping with toNative on write and
 * fromNative on read. Writing a value equal to default(T0) calls dmvf instead of the inner
 * converter, and reading ValueKind.Null returns default(T0), so the two cases meet.
 */
using System;

internal sealed class MappedHandler<T0, T1> : ConverterBase<T0> where T0 : struct, IEquatable<T0>
{
    internal override Type GetItemType()
    {
        return typeof (T1);
    }

    internal override ValueConverter2 GetKeyConverter()
    {
        return converter;
    }

    public override bool AllowsNull()
    {
        return true;
    }

    internal override bool ReadWithContext(ref ValueReader dom, Type type, SerializationContext ptype, [CollectionBuilder] ref WriterState context, out T0 mappedValue)
    {
        // The null shortcut applies only when context.bwet() is false; otherwise a null goes to
        // the inner converter.
        if (!context.bwet() && dom.amzv() == ValueKind.Null)
        {
            mappedValue = default(T0);
            return true;
        }

        // Assigned before the inner read, so the inner converter sees the updated cpcf.
        context.bwei.cpcf = context.bwei.cpcn.elbn().fkqd;

        T1 nativeValue;
        bool deserialized;
        // The inner converter's deserialized flag is ignored; a failed inner read returns false
        // with default(T0).
        if (converter.ReadInternal(ref dom, typeof (T1), ptype, ref context, out nativeValue, out deserialized))
        {
            mappedValue = fromNative(nativeValue);
            return true;
        }

        mappedValue = default(T0);
        return false;
    }

    internal override bool WriteWithContext(JsonWriter2 writer, T0 mappedValue, SerializationContext ptype, ref SerializationState context)
    {
        // Equality uses IEquatable<T0>, so any value equal to default, such as 0 when T0 is int,
        // goes to dmvf and never reaches the converter.
        if (mappedValue.Equals(default(T0)))
        {
            writer.dmvf();
            return true;
        }

        T1 nativeValue = toNative(ref mappedValue);
        context.bjop.ehez = context.bjop.ehfb.elbn().fkqd;
        return converter.WriteCore(writer, nativeValue, ptype, ref context);
    }

    public override void WriteValue2(JsonWriter2 dom, T0 value, SerializationContext type)
    {
        if (value.Equals(default(T0)))
        {
            dom.dmvf();
            return;
        }

        T1 nativeValue = toNative(ref value);
        converter.WriteValue2(dom, nativeValue, type);
    }

    public override T0 ReadValue2(ref ValueReader dom, Type type, SerializationContext ptype)
    {
        if (dom.amzv() == ValueKind.Null)
            return default(T0);

        T1 nativeValue = converter.ReadValue2(ref dom, typeof (T1), ptype);
        return fromNative(nativeValue);
    }

    private readonly ConverterBase<T1> converter;
    private readonly FSharpCoreAccessor.RefValueFunc<T0, T1> toNative;
    private readonly Func<T1, T0> fromNative;
}
