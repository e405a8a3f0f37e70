/*
 * Holds nine signed 16-bit values and a flag that map onto a 20-byte big-endian body. The
 * constructor parses that body, the setters enforce a range of -100 to 100 on each value, and
 * WriteBody writes the fields back in the same layout after the record's own header. The
 * constructor and WriteBody must keep the same offsets, or a record will not read back as it was
 * written.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

#nullable disable
[StringValue]
internal sealed class MorphHeader : BinaryBlockRecord
{
    /// <summary>
    /// The nine values fill bytes 0 to 17 in declaration order, two bytes each.
    /// </summary>
    private short value1;
    private short value2;
    private short value3;
    private short value4;
    private short value5;
    private short value6;
    private short value7;
    private short value8;
    private short value9;
    /// <summary>
    /// The flag is stored in byte 18. Byte 19 is padding.
    /// </summary>
    private bool flag;

    /// <summary>
    /// Starts from an all-zero buffer, which matches the default field values of zero and false.
    /// </summary>
    public MorphHeader() => SetData(new byte[20]);

    internal MorphHeader(byte[] data)
    {
        // A null array leaves every field at its default and stores no data.
        if (data == null)
            return;
        // Any length other than exactly 20 bytes throws FormatException.
        if (data.Length != 20)
            throw new FormatException(ResourceStrings2.GetString(-923668109));
        SetData(data);
        // Bytes are read big-endian, so a pair FF 9C at offset 0 gives value1 = -100. Values
        // parsed here are stored without the range check the setters apply.
        value1 = BigEndianConverter.ReadInt16BigEndian(data, 0);
        value2 = BigEndianConverter.ReadInt16BigEndian(data, 2);
        value3 = BigEndianConverter.ReadInt16BigEndian(data, 4);
        value4 = BigEndianConverter.ReadInt16BigEndian(data, 6);
        value5 = BigEndianConverter.ReadInt16BigEndian(data, 8);
        value6 = BigEndianConverter.ReadInt16BigEndian(data, 10);
        value7 = BigEndianConverter.ReadInt16BigEndian(data, 12);
        value8 = BigEndianConverter.ReadInt16BigEndian(data, 14);
        value9 = BigEndianConverter.ReadInt16BigEndian(data, 16);
        // Any nonzero byte becomes true. Byte 19 is never read.
        flag = Convert.ToBoolean(data[18]);
    }

    public bool GetFlag() => flag;

    public void SetFlag(bool value) => flag = value;

    public short GetValue1() => value1;

    public void SetValue1(short value)
    {
        // The range is inclusive, so 100 and -100 are accepted and 101 throws
        // ArgumentOutOfRangeException.
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669657));
        value1 = value;
    }

    public short GetValue2() => value2;

    public void SetValue2(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669723));
        value2 = value;
    }

    public short GetValue3() => value3;

    public void SetValue3(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669266));
        value3 = value;
    }

    public short GetValue4() => value4;

    public void SetValue4(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669335));
        value4 = value;
    }

    public short GetValue5() => value5;

    public void SetValue5(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669386));
        value5 = value;
    }

    public short GetValue6() => value6;

    public void SetValue6(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669442));
        value6 = value;
    }

    public short GetValue7() => value7;

    public void SetValue7(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669000));
        value7 = value;
    }

    public short GetValue8() => value8;

    public void SetValue8(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669117));
        value8 = value;
    }

    public short GetValue9() => value9;

    public void SetValue9(short value)
    {
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923669175));
        value9 = value;
    }

    [SpecialName]
    public override int GetSize() => 1651273315;

    [SpecialName]
    public override int GetCrc() => 20;

    [SpecialName]
    public override int GetFlags() => 1;

    /// <summary>
    /// Writes the current field values rather than the original bytes, so changes made through the
    /// setters are what reach the stream. The body after the own header is 9 × 2 + 2 = 20 bytes,
    /// matching the length the constructor requires.
    /// </summary>
    public override void WriteBody(
      StreamContainer stream,
      int options)
    {
        WriteOwnHeader(stream);
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value1));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value2));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value3));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value4));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value5));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value6));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value7));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value8));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value9));
        // The flag is written as 1 or 0, so a flag that was read from a byte of 7 is written back
        // as 1.
        stream.WriteByte(Convert.ToByte(flag));
        // A zero pad byte keeps the body at 20 bytes.
        stream.WriteByte((byte) 0);
    }
}
