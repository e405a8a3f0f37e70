/*
 * Serializes values into a byte stream as tagged records: most public methods write a one-byte
 * marker and then the value's raw bytes from BitConverter, so a reader can tell each field's kind
 * before reading it. Length-prefixed forms such as strings and arrays share WriteTagWithLength,
 * which writes a kind byte, the 0xC1 marker and a two-byte count. Blobs and embedded memory
 * streams instead use the 0xFA marker and a four-byte count. Geometry values are rounded to 16-bit
 * integers before writing. The writer keeps no state beyond the output stream, so records appear
 * in exactly the order the caller issues them.
 */
using System.Drawing;
using System;
using System.IO;


internal sealed class BinaryPacketWriter
{
    /// <summary>
    /// Only the reference is kept; every later write goes straight to this stream with no buffering
    /// of its own, so positioning, flushing and closing are left to the caller.
    /// </summary>
    internal BinaryPacketWriter(Stream s)
    {
        this.mOutput = s;
    }

    internal void WriteByte(byte byteValue)
    {
        this.mOutput.WriteByte(byteValue);
    }

    internal void WriteBytes(byte[] bytes)
    {
        this.WriteByteRange(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Writes bytes[start] up to but not including bytes[end], so end is an exclusive index, not a
    /// count; WriteBytes passes 0 and Length for the whole array, and start equal to end writes
    /// nothing.
    /// </summary>
    internal void WriteByteRange(byte[] bytes, int start, int end)
    {
        for (int i = start; i < end; i++)
            this.mOutput.WriteByte(bytes[i]);
    }

    /// <summary>
    /// Each char is cast to byte, keeping only its low eight bits, so exactly one byte is written
    /// per char; for example U+0141 is written as 0x41.
    /// </summary>
    internal void WriteChars(string text)
    {
        for (int i = 0; i < text.Length; i++)
            this.mOutput.WriteByte((byte)text[i]);
    }

    internal void WriteSizedString(string text)
    {
        // The count is the char count, which matches the bytes that follow only because WriteChars
        // writes one byte per char; tag 200 is also the one WriteByteArray uses.
        this.WriteTagWithLength((PacketTag)200, (ushort)text.Length);
        this.WriteChars(text);
    }

    internal void WritePoint(PointF point)
    {
        // Convert.ToInt16 rounds to the nearest integer with ties to even, so 2.5 becomes 2 and
        // 3.5 becomes 4, and it throws OverflowException outside -32768 to 32767.
        short x = Convert.ToInt16(point.X);
        short y = Convert.ToInt16(point.Y);
        this.WriteShortPair(x, y);
    }

    internal void WriteSize(SizeF point)
    {
        short x = Convert.ToInt16(point.Width);
        short y = Convert.ToInt16(point.Height);
        this.WriteShortPair(x, y);
    }

    internal void WriteUnsignedSize(SizeF point)
    {
        // Convert.ToUInt16 rounds first and throws OverflowException below zero, so a width of
        // -0.4 is written as 0 while -0.6 throws.
        ushort x = Convert.ToUInt16(point.Width);
        ushort y = Convert.ToUInt16(point.Height);
        this.WriteUShortPair(x, y);
    }

    internal void WriteRectangle(RectangleF rectangle)
    {
        // The two corners are stored rather than origin and size: X 10, Y 20, width 5, height 8 is
        // written as 10, 20, 15, 28, each as a raw two-byte short with no per-value marker.
        this.mOutput.WriteByte(0xE3);
        WriteRawShort(Convert.ToInt16(rectangle.X));
        WriteRawShort(Convert.ToInt16(rectangle.Y));
        WriteRawShort(Convert.ToInt16(rectangle.X + rectangle.Width));
        WriteRawShort(Convert.ToInt16(rectangle.Y + rectangle.Height));
    }

    internal void WriteElementKind(ElementKind3 a)
    {
        this.WriteByte((byte)a);
    }

    internal void WriteTaggedByte(byte byteValue)
    {
        this.mOutput.WriteByte(0xC0);
        this.mOutput.WriteByte(byteValue);
    }

    internal void WriteUShort(ushort value)
    {
        this.mOutput.WriteByte(0xC1);
        this.WriteRawUShort(value);
    }

    internal void WriteShort(short value)
    {
        this.mOutput.WriteByte(0xC3);
        this.WriteRawShort(value);
    }

    internal void WriteUShortPair(ushort value0, ushort value1)
    {
        this.mOutput.WriteByte(0xD1);
        this.WriteRawUShort(value0);
        this.WriteRawUShort(value1);
    }

    internal void WriteShortPair(short value0, short value1)
    {
        this.mOutput.WriteByte(0xD3);
        this.WriteRawShort(value0);
        this.WriteRawShort(value1);
    }

    internal void WriteUInt(uint value)
    {
        this.mOutput.WriteByte(0xC2);
        this.WriteRawUInt(value);
    }

    internal void WriteFloat(float value)
    {
        this.mOutput.WriteByte(0xC5);
        this.WriteRawFloat(value);
    }

    internal void WriteFloatPair(float value0, float value1)
    {
        this.mOutput.WriteByte(0xD5);
        this.WriteRawFloat(value0);
        this.WriteRawFloat(value1);
    }

    internal void WriteIntArray(int[] values)
    {
        this.WriteTagWithLength((PacketTag)202, (ushort)values.Length);
        // Elements go through WriteInt, which writes four raw bytes with no marker, unlike the
        // tagged single-value writers; the ushort array below likewise writes two raw bytes per
        // element.
        for (int i = 0; i < values.Length; i++)
            this.WriteInt(values[i]);
    }

    internal void WriteUShortArray(ushort[] values)
    {
        this.WriteTagWithLength((PacketTag)201, (ushort)values.Length);
        for (int i = 0; i < values.Length; i++)
            this.WriteRawUShort(values[i]);
    }

    internal void WriteByteArray(byte[] bytes)
    {
        this.WriteTagWithLength((PacketTag)200, (ushort)bytes.Length);
        for (int i = 0; i < bytes.Length; i++)
            this.WriteByte(bytes[i]);
    }

    internal void WriteBlob(byte[] bytes)
    {
        this.mOutput.WriteByte(0xFA);
        // The length here is a raw four-byte int rather than the two-byte count used by
        // WriteTagWithLength, so it can describe more than 65535 bytes.
        this.WriteInt(bytes.Length);
        for (int i = 0; i < bytes.Length; i++)
            this.WriteByte(bytes[i]);
    }

    internal void WriteCommandCode(CommandCode2 value)
    {
        this.mOutput.WriteByte(0xF8);
        this.mOutput.WriteByte((byte)value);
    }

    internal void WriteHeader()
    {
        // Writes byte 0x29, four StringTable strings and byte 0x0A; each string goes through
        // WriteChars with no length prefix or separator between them.
        this.WriteByte((byte)0x29);
        this.WriteChars(StringTable.GetString(1247032340));
        this.WriteChars(StringTable.GetString(1247094908));
        this.WriteChars(StringTable.GetString(1247094883));
        this.WriteChars(StringTable.GetString(1247081335));
        this.WriteByte((byte)0x0A);
    }

    internal void WriteMemoryStream(MemoryStream secondaryData)
    {
        // GetBuffer returns the stream's backing array, which can be longer than Length, so only
        // the first len bytes are copied; it throws UnauthorizedAccessException when the buffer is
        // not exposable. The count written is len + 16, and the header bytes sit between that
        // count and the data.
        int len = (int)secondaryData.Length;
        this.WriteByte((byte)0xFA);
        this.WriteInt(len + 16);
        this.WriteHeader();
        this.WriteByteRange(secondaryData.GetBuffer(), 0, len);
    }

    private void WriteRawFloat(float value)
    {
        // BitConverter uses the host's byte order, so on little-endian machines the int 1 is
        // written as 01 00 00 00; every raw writer below shares this.
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    internal void WriteInt(int value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    private void WriteRawUInt(uint value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    private void WriteRawUShort(ushort value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    private void WriteRawShort(short value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    private void WriteTagWithLength(PacketTag t, ushort value)
    {
        // After the caller's kind byte come the same 0xC1 marker and two-byte value that
        // WriteUShort writes, so a length reads like a tagged ushort.
        this.mOutput.WriteByte((byte)t);
        this.mOutput.WriteByte(0xC1);
        this.WriteRawUShort(value);
    }

    //The main output stream - not owned by design
    private readonly Stream mOutput;
}
