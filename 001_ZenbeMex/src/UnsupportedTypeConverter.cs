/*
 * A converter for T that refuses both reading and writing: each throws NotSupportedException with
 * the given message or, when none was given, one built by ico.bxpr from T's full name. BuildSchema
 * still returns a ConfigNode with a looked-up caption and the covk() owner instead of throwing.
 */
using System;

internal sealed class UnsupportedTypeConverter<T> : ElementReader2<T>
{
    readonly string message;

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedTypeConverter{T}"/> class.
    /// </summary>
    public UnsupportedTypeConverter(string message = null)
    {
        this.message = message;
    }

    public string GetErrorMessage()
    {
        // Example: with no message and T as int, "System.Int32" is passed to ico.bxpr along with
        // ico.bxva().
        return this.message ?? ico.bxpr(ico.bxva(), typeof(T).FullName);
    }

    public override T ReadValue(ref Reader2 reader, Type type, SerializationContext context)
    {
        throw new NotSupportedException(this.GetErrorMessage());
    }

    public override void WriteValue(ValueWriter writer, T value, SerializationContext context)
    {
        throw new NotSupportedException(this.GetErrorMessage());
    }

    internal override ConfigNode BuildSchema(SchemaContext context)
    {
        ConfigNode info = new ConfigNode();
        info.SetCaption(StringTable2.Lookup(-2077880304));
        info.SetOwner(ConfigNode.covk());
        return info;
    }
}
