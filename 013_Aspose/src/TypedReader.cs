/*
 * Reads values of a primitive type T from a stream. The constructor picks a delegate from T's
 * TypeCode and exposes it through GetValueReader. Each delegate calls the matching BinaryReader
 * method and converts the boxed result to T. The switch keeps the runtime type and T in agreement,
 * so that conversion succeeds. Bulk reads bypass the delegate and go through StreamChunker on the
 * base stream.
 */
using System;
using System.IO;

internal sealed class TypedReader<T> : BinaryReader
{
    private ValueReader valueReader;
    public TypedReader(Stream input) : base(input)
    {
        // A T outside these eight codes, such as float or string, leaves the value reader null.
        switch (Type.GetTypeCode(typeof(T)))
        {
            case TypeCode.Byte: this.SetValueReader(new ValueReader(this.ReadByteValue));
                break;
            case TypeCode.Int64: this.SetValueReader(new ValueReader(this.ReadInt64Value));
                break;
            case TypeCode.Int32: this.SetValueReader(new ValueReader(this.ReadInt32Value));
                break;
            case TypeCode.Int16: this.SetValueReader(new ValueReader(this.ReadInt16Value));
                break;
            case TypeCode.Double: this.SetValueReader(new ValueReader(this.ReadDoubleValue));
                break;
            case TypeCode.Decimal: this.SetValueReader(new ValueReader(this.ReadDecimalValue));
                break;
            case TypeCode.Char: this.SetValueReader(new ValueReader(this.ReadCharValue));
                break;
            case TypeCode.Boolean: this.SetValueReader(new ValueReader(this.ReadBooleanValue));
                break;
        }
    }
    public ValueReader GetValueReader()
    {
        return this.valueReader;
    }
    private void SetValueReader(ValueReader reader)
    {
        this.valueReader = reader;
    }
    public int ReadArray(T[] buffer, int index, int count)
    {
        // Reads directly from BaseStream, so it shares the stream position with the single-value
        // readers.
        return StreamChunker.ReadArray(BaseStream, buffer, index, count);
    }
    public delegate T ValueReader();
    private T ReadInt32Value()
    {
        return (T)(object)base.ReadInt32();
    }
    private T ReadByteValue()
    {
        return (T)(object)base.ReadByte();
    }
    private T ReadBooleanValue()
    {
        return (T)(object)base.ReadBoolean();
    }
    private T ReadCharValue()
    {
        // The character is decoded with the BinaryReader's encoding, which defaults to UTF-8.
        return (T)(object)base.ReadChar();
    }
    private T ReadDecimalValue()
    {
        return (T)(object)base.ReadDecimal();
    }
    private T ReadDoubleValue()
    {
        return (T)(object)base.ReadDouble();
    }
    private T ReadInt16Value()
    {
        return (T)(object)base.ReadInt16();
    }
    private T ReadInt64Value()
    {
        return (T)(object)base.ReadInt64();
    }
}
