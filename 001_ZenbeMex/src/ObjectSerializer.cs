/*
 * Converter for values declared as object: both read paths throw not-supported, and writing hands
 * a non-null value to the converter that the context returns for its runtime type.
 */
using System;

internal abstract class ObjectSerializer : ConverterBase<object>
{
    public ObjectSerializer()
    {
        SetTypeHandled(true);
    }

    private protected override ConverterMode ComputeMode()
    {
        return ConverterMode.Object;
    }

    public sealed override object ReadDelegated(ref ValueReader t, Type type, SerializationContext c)
    {
        ErrorReporter3.ThrowNotSupported(GetTargetType(), this);
        return null;
    }

    internal sealed override object ReadChecked(ref ValueReader t, Type type, SerializationContext c)
    {
        ErrorReporter3.ThrowNotSupported(GetTargetType(), this);
        return null;
    }

    public sealed override void WriteValue2(JsonWriter2 w, object value, SerializationContext c)
    {
        // A null is written with PutNull; any other value is written as an empty start-end
        // attribute pair with no content.
        if (value == null)
        {
            w.PutNull();
            return;
        }

        w.StartAttribute();
        w.EndAttribute();
    }

    public sealed override void WriteDelegated(JsonWriter2 w, object value, SerializationContext c)
    {
        WriteCheckedValue(w, value, c, false);
    }

    internal sealed override void WriteCheckedValue(JsonWriter2 w, object value, SerializationContext c, bool wrap)
    {
        // Unlike WriteValue2, a null is rejected here. A value whose runtime type equals the
        // target type is rejected too, so only values of another runtime type reach
        // c.GetConverter, and the wrap flag is passed on unchanged.
        if (value == null)
        {
            ErrorReporter3.ThrowNotSupported(StringTable.GetString(1247080929));
        }

        Type type = value.GetType();
        if (type == GetTargetType())
        {
            ErrorReporter3.ThrowNotSupported(type, this);
        }

        ValueConverter2 f = c.GetConverter( type );
        f.WriteValueWithFlag(w, value, c, wrap);
    }
}
