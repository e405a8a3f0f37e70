/*
 * Writes PostScript-style text and data straight to a stream as single bytes. The low-level Write
 * methods emit strings char by char. The WriteEntry overloads emit a name, a newline string and a
 * formatted value; bool, float and int arrays, rectangles and matrices go between fixed open and
 * close markers, and strings go through the literal or Unicode string writers. Once SetEncryptor
 * has been given a compressor, string and Unicode values are compressed instead and written as hex
 * between separate delimiters. Number and date text comes from HexEncoder.
 */
using System;
using System.IO;
using System.Text;

internal class PostScriptWriter
{
    private readonly Stream stream;
    private PayloadCompressor encryptor;

    public PostScriptWriter(Stream stream)
    {
        if (stream == null)
        {
            // A null stream is rejected here, so later writes use the field without checking it.
            throw new ArgumentNullException(StringTable.GetString(1522550265));
        }

        this.stream = stream;
        this.encryptor = null;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    public void Close()
    {
        // Closes the underlying stream itself, so the caller's stream cannot be written after
        // this.
        this.stream.Close();
    }

    public void WriteByte(byte value)
    {
        this.stream.WriteByte(value);
    }

    public void Write(string text)
    {
        // Each char is cast to byte and keeps only its low 8 bits: U+00E9 becomes 0xE9 and U+0141
        // becomes 0x41.
        foreach (char ch in text)
        {
            this.stream.WriteByte((byte)ch);
        }
    }

    public void Write(string format, string arg)
    {
        this.Write(string.Format(format, arg));
    }

    public void Write(string format, string arg1, string arg2)
    {
        this.Write(string.Format(format, arg1, arg2));
    }

    public void Write(string format, string arg1, string arg2, string arg3)
    {
        this.Write(string.Format(format, arg1, arg2, arg3));
    }

    public void Write(byte[] buffer, int offset, int count)
    {
        this.stream.Write(buffer, offset, count);
    }

    public void WriteLine(string text)
    {
        this.Write(text);
        this.WriteNewLine();
    }

    public void WriteNewLine()
    {
        // The newline text comes from the string table, not from Environment.NewLine.
        this.Write(StringTable.GetString(1522931482));
    }

    public void Write(float value)
    {
        this.Write(FormatFloat(value));
    }

    public void WriteStatementEnd()
    {
        this.Write(StringTable.GetString(1522884086));
    }

    public void WriteStatement(string text)
    {
        this.Write(text);
        this.WriteStatementEnd();
    }

    public void WriteStatement(string format, string arg)
    {
        this.WriteStatement(string.Format(format, arg));
    }

    public void WriteStatement(string format, string arg1, string arg2)
    {
        this.WriteStatement(string.Format(format, arg1, arg2));
    }

    public void WriteBeginBlock()
    {
        this.Write(StringTable.GetString(1522691321));
    }

    public void WriteEndBlock()
    {
        this.Write(StringTable.GetString(1522691296));
    }

    public void WriteEntry(string name, string value)
    {
        // Null or textless values write nothing at all, not even the name.
        if (!GeneralUtils.HasText(value))
        {
            return;
        }

        this.Write(name);
        this.WriteNewLine();
        this.Write(value);
    }

    public void WriteEntry(string name, bool value)
    {
        this.WriteEntry(name, FormatBool(value));
    }

    private static string FormatBool(bool value)
    {
        return value ? StringTable.GetString(1522945741) : StringTable.GetString(1522691573);
    }

    public void WriteEntry(string name, bool[] values)
    {
        // Unlike the string overload, the array overloads always write the name; an empty array
        // yields just the open and close markers.
        this.Write(name);
        this.WriteNewLine();
        this.WriteBoolArray(values);
    }

    public void WriteEntry(string name, float[] values)
    {
        this.Write(name);
        this.WriteNewLine();
        this.WriteFloatArray(values);
    }

    public void WriteEntry(string name, int[] values)
    {
        this.Write(name);
        this.WriteNewLine();
        this.WriteIntArray(values);
    }

    public void WriteNameValue(string name, string value)
    {
        if (!GeneralUtils.HasText(value))
        {
            return;
        }

        this.Write(name);
        this.WriteUnicodeString(value);
    }

    public void WriteStringValue(string name, string value, bool escape)
    {
        if (!GeneralUtils.HasText(value))
        {
            return;
        }

        this.Write(name);
        // With an encryptor set, escape is ignored. The value's ASCII bytes are compressed and
        // written as hex, and Encoding.ASCII turns each non-ASCII char into '?'.
        if (this.encryptor != null)
        {
            byte[] plain = new byte[value.Length];
            Encoding.ASCII.GetBytes(value, 0, value.Length, plain, 0);
            byte[] encoded = this.encryptor.Compress(plain);
            this.Write(StringTable.GetString(1522931383));
            this.Write(GeneralUtils.BytesToHex(encoded));
            this.Write(StringTable.GetString(1522931391));
            return;
        }

        // Without an encryptor, the value sits between the literal delimiters and is escaped only
        // when escape is true.
        this.Write(StringTable.GetString(1522931819));
        if (escape)
        {
            this.WriteEscaped(value);
        }
        else
        {
            this.Write(value);
        }

        this.Write(StringTable.GetString(1522931795));
    }

    public void WriteUnicodeString(string text)
    {
        if (this.encryptor != null)
        {
            // The buffer holds two bytes per UTF-16 code unit plus the FE FF byte-order mark: "A"
            // becomes FE FF 00 41, four bytes.
            byte[] plain = new byte[text.Length * 2 + 2];
            plain[0] = 0xFE;
            plain[1] = 0xFF;
            Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, plain, 2);
            byte[] encoded = this.encryptor.Compress(plain);
            this.Write(StringTable.GetString(1522931383));
            this.Write(GeneralUtils.BytesToHex(encoded));
            this.Write(StringTable.GetString(1522931391));
            return;
        }

        this.Write(StringTable.GetString(1522931819));
        // The mark is written raw, while each following char goes through escaping.
        this.WriteByte(0xFE);
        this.WriteByte(0xFF);
        foreach (char ch in text)
        {
            this.WriteUnicodeChar(ch);
        }

        this.Write(StringTable.GetString(1522931795));
    }

    public void WriteEntry(string name, System.Drawing.RectangleF rectangle)
    {
        this.Write(name);
        this.WriteNewLine();
        // The order is left, top, right, bottom, separated by newline strings inside the open and
        // close markers.
        this.Write(StringTable.GetString(1522945202));
        this.Write(rectangle.Left);
        this.WriteNewLine();
        this.Write(rectangle.Top);
        this.WriteNewLine();
        this.Write(rectangle.Right);
        this.WriteNewLine();
        this.Write(rectangle.Bottom);
        this.Write(StringTable.GetString(1522929931));
    }

    public void WriteEntry(string name, DateTime value)
    {
        // DateTime.MinValue is treated as no value and writes nothing.
        if (value == DateTime.MinValue)
        {
            return;
        }

        string text = string.Format(StringTable.GetString(1522550242), HexEncoder.FormatDateTime(value));
        // Dates always go through WriteStringValue with escaping, so an encryptor applies to them
        // as well.
        this.WriteStringValue(name, text, true);
    }

    public void WriteEntry(string name, int value)
    {
        this.WriteEntry(name, HexEncoder.FormatInt32(value));
    }

    public void WriteEntry(string name, float value)
    {
        this.WriteEntry(name, FormatFloat(value));
    }

    public void WriteEntry(string name, Transform2D matrix)
    {
        this.Write(name);
        this.WriteNewLine();
        this.Write(StringTable.GetString(1522945202));
        this.WriteMatrix(matrix);
        this.Write(StringTable.GetString(1522929931));
    }

    public void WriteEscaped(string text)
    {
        foreach (char ch in text)
        {
            this.WriteEscapedByte((byte)ch);
        }
    }

    public void WriteUnicodeChar(int code)
    {
        // The high byte comes first and each byte is escaped on its own: 0x0D28 writes the
        // carriage-return replacement for 0x0D, then a backslash and '('.
        this.WriteEscapedByte((byte)(code >> 8));
        this.WriteEscapedByte((byte)code);
    }

    public void WriteEscapedByte(byte value)
    {
        // '\r' is replaced by a string-table sequence, and '(', ')' and '\\' get a preceding
        // backslash, so "a(b" is written as a\(b.
        if (value == (byte)'\r')
        {
            this.Write(StringTable.GetString(1522550230));
            return;
        }

        if (value == (byte)'(' || value == (byte)')' || value == (byte)'\\')
        {
            this.WriteByte((byte)'\\');
            this.WriteByte(value);
            return;
        }

        this.WriteByte(value);
    }

    public void WriteBoolArray(bool[] values)
    {
        this.Write(StringTable.GetString(1522945202));
        // Newline strings go between items only, so three items give open, a, newline, b, newline,
        // c, close.
        for (int i = 0; i < values.Length; i++)
        {
            this.Write(FormatBool(values[i]));
            if (i < values.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.Write(StringTable.GetString(1522929931));
    }

    public void WriteFloatArray(float[] values)
    {
        this.Write(StringTable.GetString(1522945202));
        for (int i = 0; i < values.Length; i++)
        {
            this.Write(values[i]);
            if (i < values.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.Write(StringTable.GetString(1522929931));
    }

    public void WriteIntArray(int[] values)
    {
        this.Write(StringTable.GetString(1522945202));
        for (int i = 0; i < values.Length; i++)
        {
            this.Write(HexEncoder.FormatInt32(values[i]));
            if (i < values.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.Write(StringTable.GetString(1522929931));
    }

    public void WriteMatrix(Transform2D matrix)
    {
        // Writes six values in the order ScaleX, ShearY, ShearX, ScaleY, OffsetX, OffsetY, with no
        // markers; callers add them.
        this.Write(matrix.ScaleX);
        this.WriteNewLine();
        this.Write(matrix.ShearY);
        this.WriteNewLine();
        this.Write(matrix.ShearX);
        this.WriteNewLine();
        this.Write(matrix.ScaleY);
        this.WriteNewLine();
        this.Write(matrix.OffsetX);
        this.WriteNewLine();
        this.Write(matrix.OffsetY);
    }

    internal void SetEncryptor(PayloadCompressor value)
    {
        // Affects only later WriteStringValue and WriteUnicodeString calls; passing null restores
        // plain literal output.
        this.encryptor = value;
    }

    internal static string ColorToText(ArgbColor color)
    {
        // Each channel is scaled to the range 0 to 1: 255 gives 1 and 128 gives about 0.502.
        return string.Format(
            StringTable.GetString(1523032540),
            FormatFloat(color.GetRed() / 255f),
            FormatFloat(color.GetGreen() / 255f),
            FormatFloat(color.GetBlue() / 255f));
    }

    internal static string FormatFloat(float value)
    {
        return HexEncoder.FormatSingle(value);
    }

    internal static int CalculateChunkCount(float width, float height)
    {
        // Divides the larger absolute dimension by 32767, truncates and adds 1: 70000 gives 2 + 1
        // = 3, 32767 gives 2, and 0 gives 1.
        return (int)(Math.Max(Math.Abs(width), Math.Abs(height)) / 32767f) + 1;
    }
}
