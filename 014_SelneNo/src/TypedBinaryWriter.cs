/*
 * Wraps BinaryWriter for one element type T0. By T0's TypeCode, the constructor picks a delegate
 * that unboxes a T0 and writes it with the matching BinaryWriter.Write overload, and GetWriter
 * hands that delegate out. WriteArray instead writes an array range directly to the underlying
 * stream in byte segments.
 */
using System;
using System.IO;

internal sealed class TypedBinaryWriter<T0> : BinaryWriter
{
    public delegate void ValueWriter(T0 value);

    private ValueWriter writer;

    public TypedBinaryWriter(Stream stream)
        : base(stream)
    {
        // Types outside the eight listed codes reach the default branch and leave writer null, so
        // GetWriter returns null for them.
        switch (System.Type.GetTypeCode(typeof(T0)))
        {
            case System.TypeCode.Boolean:
                {
                    SetWriter(WriteBoolean);
                    break;
                }

            case System.TypeCode.Byte:
                {
                    SetWriter(WriteByteValue);
                    break;
                }

            case System.TypeCode.Char:
                {
                    SetWriter(WriteChar);
                    break;
                }

            case System.TypeCode.Decimal:
                {
                    SetWriter(WriteDecimal);
                    break;
                }

            case System.TypeCode.Double:
                {
                    SetWriter(WriteDouble);
                    break;
                }

            case System.TypeCode.Int16:
                {
                    SetWriter(WriteInt16);
                    break;
                }

            case System.TypeCode.Int32:
                {
                    SetWriter(WriteInt32);
                    break;
                }

            case System.TypeCode.Int64:
                {
                    SetWriter(WriteInt64);
                    break;
                }

            default:
                {
                    break;
                }
        }
    }

    public ValueWriter GetWriter()
    {
        #region 方法体

        return writer;

        #endregion
    }

    private void SetWriter(ValueWriter value)
    {
        #region 方法体

        writer = value;

        #endregion
    }

    public void WriteArray(T0[] values, int offset, int count)
    {
        #region 方法体

        // Segments come from ArrayHelper2.AsSegments with 4096 as its size argument. They go
        // directly to BaseStream and never pass through the per-value delegate.
        foreach (ArraySegment<byte> segment in ArrayHelper2.AsSegments(values, offset, count, 4096))
        {
            BaseStream.Write(segment.Array, segment.Offset, segment.Count);
        }

        #endregion
    }

    private void WriteInt32(T0 value)
    {
        // The cast through object unboxes the value. It succeeds because the constructor installs
        // this method only when T0's TypeCode is Int32; the other writers rely on the same match.
        base.Write((int)(object)value);
    }

    private void WriteByteValue(T0 value)
    {
        base.Write((byte)(object)value);
    }

    private void WriteBoolean(T0 value)
    {
        base.Write((bool)(object)value);
    }

    private void WriteChar(T0 value)
    {
        base.Write((char)(object)value);
    }

    private void WriteDecimal(T0 value)
    {
        base.Write((decimal)(object)value);
    }

    private void WriteDouble(T0 value)
    {
        base.Write((double)(object)value);
    }

    private void WriteInt16(T0 value)
    {
        base.Write((short)(object)value);
    }

    private void WriteInt64(T0 value)
    {
        base.Write((long)(object)value);
    }
}
