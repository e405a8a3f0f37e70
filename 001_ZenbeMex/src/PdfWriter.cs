/*
 * Writes PDF syntax straight to a caller-supplied Stream. The IBinaryWriter members produce the
 * header, object and stream wrappers, the cross-reference table and the trailer. Public helpers
 * write keys, names, numbers, strings, arrays, rectangles and matrices. Text goes out one byte per
 * char through WriteAscii, except names, which are UTF-8 encoded after escaping. Once
 * SetEncryption supplies an IDataSource, string and byte values pass through its bzda and are
 * written in angle brackets; without one, strings become escaped literals in parentheses. Bytes
 * reach the stream in call order, and positions come from the stream itself.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

internal class PdfWriter : IBinaryWriter
{
    private readonly Stream stream;
    private IDataSource encryptor;

    public PdfWriter(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076716465));
        this.stream = stream;
        encryptor = null;
    }

    public Stream Output
    {
        get { return stream; }
    }

    /// <summary>
    /// Closes the underlying stream, so nothing can be written afterwards.
    /// </summary>
    public void Close2()
    {
        Output.Close();
    }

    /// <summary>
    /// The percent sign is written before the group is checked, so an unknown group throws after
    /// output has begun. The second line is a percent sign followed by four bytes above 127, which
    /// PDF readers take as a sign of binary content.
    /// </summary>
    void IBinaryWriter.WriteHeader(ElementState state)
    {
        WritePercent();
        switch (state.GetGroup())
        {
            case gto.Primary:
                WriteAscii(StringTable2.Lookup(-2076716476));
                break;
            case gto.Secondary:
                WriteAscii(StringTable2.Lookup(-2076716426));
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076716448));
        }
        WriteNewLine();
        WritePercent();
        Output.WriteByte((byte)200);
        Output.WriteByte((byte)201);
        Output.WriteByte((byte)202);
        Output.WriteByte((byte)203);
        WriteNewLine();
    }

    void IBinaryWriter.WriteTrailer()
    {
        WriteAscii(StringTable2.Lookup(-2076716403));
        WriteNewLine();
    }

    void IBinaryWriter.WriteStartXref(int offset)
    {
        WriteAscii(StringTable2.Lookup(-2076716353));
        WriteNewLine();
        WriteInt(offset);
        WriteNewLine();
        WriteAscii(StringTable2.Lookup(-2076716369));
        WriteNewLine();
    }

    /// <summary>
    /// The header count is afoc(), but the loop starts at 1. The fixed line written before the loop
    /// makes up the missing entry.
    /// </summary>
    void IBinaryWriter.WriteCrossReferenceTable(EntryTable2 table)
    {
        WriteAscii(StringTable2.Lookup(-2076716325));
        WriteNewLine();
        WriteInt(0);
        WriteSpace();
        WriteInt(table.GetEntries().afoc());
        WriteNewLine();
        WriteAscii(StringTable2.Lookup(-2076716336));
        WriteNewLine();
        for (int i = 1; i < table.GetEntries().afoc(); i++)
        {
            hvb shape = table.GetEntries().afnu(i);
            WriteAscii(string.Format(StringTable2.Lookup(-2076716289), NumberFormatter3.dxgp(shape.bvot())));
            WriteNewLine();
        }
    }

    private void WritePercent()
    {
        Output.WriteByte((byte)37);
    }

    void IBinaryWriter.BeginObject(int number)
    {
        WriteObjectHeader(number, 0);
    }

    private void WriteObjectHeader(int number, int generation)
    {
        WriteInt(number);
        WriteSpace();
        WriteInt(generation);
        WriteSpace();
        WriteAscii(StringTable2.Lookup(-2076845003));
        WriteNewLine();
    }

    /// <summary>
    /// The newline comes first so the closing keyword sits on its own line even after data that
    /// lacks a line end.
    /// </summary>
    void IBinaryWriter.EndObject()
    {
        WriteNewLine();
        WriteAscii(StringTable2.Lookup(-2076716307));
        WriteNewLine();
    }

    /// <summary>
    /// Returns the position of the first data byte, just after the keyword line. EndStream returns
    /// the position before its newline, which is just past the last data byte. Example: 100 and 350
    /// mean 250 data bytes. The stream must support Position.
    /// </summary>
    long IBinaryWriter.BeginStream()
    {
        WriteStreamStart();
        return Output.Position;
    }

    private void WriteStreamStart()
    {
        WriteAscii(StringTable2.Lookup(-2076846021));
        WriteNewLine();
    }

    long IBinaryWriter.EndStream()
    {
        long pos = Output.Position;
        WriteStreamEnd();
        return pos;
    }

    private void WriteStreamEnd()
    {
        WriteNewLine();
        WriteAscii(StringTable2.Lookup(-2076715752));
    }

    void IBinaryWriter.WriteStream(byte[] data, int offset, int count)
    {
        WriteStreamStart();
        Output.Write(data, offset, count);
        WriteStreamEnd();
    }

    public void BeginHexString()
    {
        Output.WriteByte((byte)60);
    }

    public void EndHexString()
    {
        Output.WriteByte((byte)62);
    }

    public void BeginLiteralString()
    {
        Output.WriteByte((byte)40);
    }

    public void EndLiteralString()
    {
        Output.WriteByte((byte)41);
    }

    public void BeginArray()
    {
        Output.WriteByte((byte)91);
    }

    public void EndArray()
    {
        Output.WriteByte((byte)93);
    }

    public void BeginDictionary()
    {
        Output.WriteByte((byte)60);
        Output.WriteByte((byte)60);
    }

    public void EndDictionary()
    {
        Output.WriteByte((byte)62);
        Output.WriteByte((byte)62);
    }

    private void WriteSlash()
    {
        Output.WriteByte((byte)47);
    }

    public void WriteSpace()
    {
        Output.WriteByte((byte)32);
    }

    public void WriteNewLine()
    {
        Output.WriteByte((byte)13);
        Output.WriteByte((byte)10);
    }

    public void WriteNull()
    {
        WriteAscii(StringTable2.Lookup(-2076897377));
    }

    /// <summary>
    /// Both byte arrays are written as brpr text in angle brackets, and neither passes through the
    /// encryptor.
    /// </summary>
    public void WriteBinaryPair(IBinaryValue value)
    {
        BeginArray();
        BeginHexString();
        WriteAscii(StringHelper.brpr(value.bezv()));
        EndHexString();
        BeginHexString();
        WriteAscii(StringHelper.brpr(value.bezw()));
        EndHexString();
        EndArray();
    }

    public void WriteValue(string value)
    {
        WriteAscii(value);
    }

    public void WriteDisplayName(BlockWriter value)
    {
        WriteValue(value.DisplayName());
    }

    public void WriteRaw(string value)
    {
        WriteAscii(value);
    }

    /// <summary>
    /// Unlike WriteName, the name is not escaped here.
    /// </summary>
    public void WriteRawName(string name)
    {
        WriteSlash();
        WriteAscii(name);
    }

    public void WriteKey(string key)
    {
        WriteRaw(key);
        WriteSpace();
    }

    /// <summary>
    /// Escaped characters are replaced by the escape format applied to their code. Other
    /// characters, including non-ASCII ones, pass through and become UTF-8. Example: the space in
    /// "A B" is escaped, while 'é' becomes two bytes.
    /// </summary>
    public void WriteName(string name)
    {
        StringBuilder formattedInput = new StringBuilder();
        formattedInput.Append('/');
        foreach (char ch in name)
        {
            if (NeedsEscape(ch))
            {
                formattedInput.AppendFormat(StringTable2.Lookup(-2076715768), (int)ch);
                continue;
            }
            formattedInput.Append(ch);
        }
        byte[] rawBytes = new UTF8Encoding().GetBytes(formattedInput.ToString());
        Output.Write(rawBytes, 0, rawBytes.Length);
    }

    /// <summary>
    /// Drops the first character, and WriteName adds the slash back. An empty string throws
    /// ArgumentOutOfRangeException from Substring.
    /// </summary>
    public void WriteNameWithoutSlash(string name)
    {
        WriteName(name.Substring(1));
    }

    /// <summary>
    /// Escapes every char up to and including '!' (controls, space, '!'), DEL, '#', '%', '/' and
    /// the bracket characters.
    /// </summary>
    private static bool NeedsEscape(char ch)
    {
        return ch <= '!' || ch == '\u007f' || ch == '#' || ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == '[' || ch == ']' || ch == '{' || ch == '}' || ch == '/' || ch == '%';
    }

    public void WriteFloat(float value)
    {
        WriteAscii(FormatFloat(value));
    }

    public void WriteFloat(float value, int precision)
    {
        WriteAscii(FormatFloat(value, precision));
    }

    public void WriteInt(int value)
    {
        WriteAscii(NumberFormatter3.dxgn(value));
    }

    public void WriteLong(long value)
    {
        WriteAscii(NumberFormatter3.dxgm(value));
    }

    public void WriteBool(bool value)
    {
        WriteAscii(value ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058));
    }

    public void WriteHexFill(char ch, int count)
    {
        BeginHexString();
        for (int i = 0; i < count; i++)
            Output.WriteByte((byte)ch);
        EndHexString();
    }

    public void WriteSpaces(int count)
    {
        for (int i = 0; i < count; i++)
            WriteSpace();
    }

    public void WriteDisplayNameEntry(string key, BlockWriter value)
    {
        WriteValueEntry(key, value.DisplayName());
    }

    /// <summary>
    /// Entry writers that check StringHelper.IsValid write nothing, not even the key, when the
    /// value fails.
    /// </summary>
    public void WriteValueEntry(string key, string value)
    {
        if (!StringHelper.IsValid(value))
            return;
        WriteRaw(key);
        WriteSpace();
        WriteValue(value);
    }

    public void WriteStringEntry(string key, string value)
    {
        if (!StringHelper.IsValid(value))
            return;
        WriteRaw(key);
        WriteRaw(value);
    }

    public void WriteRawNameEntry(string key, string value)
    {
        if (!StringHelper.IsValid(value))
            return;
        WriteRaw(key);
        WriteRawName(value);
    }

    public void WriteBoolEntry(string key, bool value)
    {
        WriteKey(key);
        WriteBool(value);
    }

    public void WriteBoolArrayEntry(string key, bool[] value)
    {
        WriteRaw(key);
        WriteBoolArray(value);
    }

    public void WriteFloatArrayEntry(string key, float[] value)
    {
        WriteRaw(key);
        WriteFloatArray(value);
    }

    public void WriteIntArrayEntry(string key, int[] value)
    {
        WriteRaw(key);
        WriteIntArray(value);
    }

    public void WriteBytesEntry(string key, byte[] value)
    {
        WriteRaw(key);
        WriteBytes(value);
    }

    public void WriteNameWithoutSlashEntry(string key, string value)
    {
        if (!StringHelper.IsValid(value))
            return;
        WriteRaw(key);
        WriteNameWithoutSlash(value);
    }

    public void WriteNameEntry(string key, string value)
    {
        if (!StringHelper.IsValid(value))
            return;
        WriteRaw(key);
        WriteName(value);
    }

    public void WriteUnicodeStringEntry(string key, string value)
    {
        if (!StringHelper.IsValid(value))
            return;
        WriteRaw(key);
        WriteUnicodeString(value);
    }

    public void WriteEncryptedStringEntry(string key, string value)
    {
        if (!StringHelper.IsValid(value))
            return;
        WriteRaw(key);
        WriteEncryptedString(value);
    }

    /// <summary>
    /// Encoding.ASCII gives one byte per char, so the buffer of value.Length bytes fits, and
    /// non-ASCII characters become '?'. Without an encryptor, each char is reduced to its low byte
    /// and escaped.
    /// </summary>
    public void WriteEncryptedString(string value)
    {
        if (encryptor != null)
        {
            byte[] rawBytes = new byte[value.Length];
            Encoding.ASCII.GetBytes(value, 0, value.Length, rawBytes, 0);
            byte[] data = encryptor.bzda(rawBytes);
            BeginHexString();
            WriteAscii(StringHelper.brpr(data));
            EndHexString();
        }
        else
        {
            BeginLiteralString();
            WriteLiteralChars(value);
            EndLiteralString();
        }
    }

    /// <summary>
    /// Starts with the byte order mark 254, 255 and then two big-endian bytes per char, so "Hi"
    /// needs 6 bytes. On the literal path the mark is written raw and the char bytes are escaped.
    /// </summary>
    public void WriteUnicodeString(string value)
    {
        if (encryptor != null)
        {
            byte[] unicodeStringBuffer = new byte[value.Length * 2 + 2];
            unicodeStringBuffer[0] = 254;
            unicodeStringBuffer[1] = byte.MaxValue;
            Encoding.BigEndianUnicode.GetBytes(value, 0, value.Length, unicodeStringBuffer, 2);
            byte[] data = encryptor.bzda(unicodeStringBuffer);
            BeginHexString();
            WriteAscii(StringHelper.brpr(data));
            EndHexString();
        }
        else
        {
            BeginLiteralString();
            Output.WriteByte((byte)254);
            Output.WriteByte(byte.MaxValue);
            foreach (char c in value)
                WriteUnicodeChar(c);
            EndLiteralString();
        }
    }

    public void WriteRectangleEntry(string key, RectangleF value)
    {
        WriteRaw(key);
        WriteRectangle(value);
    }

    /// <summary>
    /// DateTime.MinValue means no date, and the entry is skipped. The value goes through
    /// WriteEncryptedStringEntry, so it is encrypted when encryption is on.
    /// </summary>
    public void WriteDateEntry(string key, DateTime value)
    {
        if (value == DateTime.MinValue)
            return;
        string data = value.Kind == DateTimeKind.Local ? NumberFormatter3.dxgp(value) : NumberFormatter3.dxgq(value);
        data = StringTable2.Lookup(-2076715718) + data;
        WriteEncryptedStringEntry(key, data);
    }

    /// <summary>
    /// For a RectangleF, Top is Y and Bottom is Y + Height.
    /// </summary>
    public void WriteRectangle(RectangleF rect)
    {
        BeginArray();
        WriteFloat(rect.Left);
        WriteSpace();
        WriteFloat(rect.Top);
        WriteSpace();
        WriteFloat(rect.Right);
        WriteSpace();
        WriteFloat(rect.Bottom);
        EndArray();
    }

    public void WriteIntEntry(string key, int value)
    {
        WriteKey(key);
        WriteInt(value);
    }

    public void WriteFloatEntry(string key, float value)
    {
        WriteKey(key);
        WriteFloat(value);
    }

    public void WriteMatrixEntry(string key, TransformMatrix matrix)
    {
        WriteRaw(key);
        BeginArray();
        WriteMatrix(matrix);
        EndArray();
    }

    public void WriteBytes(byte[] value)
    {
        if (encryptor != null)
        {
            byte[] data = encryptor.bzda(value);
            BeginHexString();
            WriteAscii(StringHelper.brpr(data));
            EndHexString();
        }
        else
        {
            BeginHexString();
            WriteAscii(StringHelper.brpr(value));
            EndHexString();
        }
    }

    private void WriteLiteralChars(string value)
    {
        foreach (byte c in value)
            WriteEscapedByte(c);
    }

    protected void WriteUnicodeChar(int ch)
    {
        WriteEscapedByte((byte)(ch >> 8));
        WriteEscapedByte((byte)ch);
    }

    /// <summary>
    /// A carriage return is replaced by fixed text, '(', ')' and '\' are prefixed with a backslash,
    /// and all other bytes pass through raw.
    /// </summary>
    public void WriteEscapedByte(byte value)
    {
        switch (value)
        {
            case 13:
                WriteAscii(StringTable2.Lookup(-2076715727));
                return;
            case 40:
            case 41:
            case 92:
                Output.WriteByte((byte)92);
                Output.WriteByte(value);
                return;
            default:
                Output.WriteByte(value);
                return;
        }
    }

    /// <summary>
    /// Spaces go only between elements, so an empty array writes "[]". A null array throws
    /// NullReferenceException.
    /// </summary>
    public void WriteBoolArray(bool[] values)
    {
        BeginArray();
        for (int i = 0; i < values.Length; i++)
        {
            WriteBool(values[i]);
            if (i < values.Length - 1)
                WriteSpace();
        }
        EndArray();
    }

    public void WriteFloatArray(float[] values)
    {
        BeginArray();
        for (int i = 0; i < values.Length; i++)
        {
            WriteFloat(values[i]);
            if (i < values.Length - 1)
                WriteSpace();
        }
        EndArray();
    }

    public void WriteIntArray(int[] values)
    {
        BeginArray();
        for (int i = 0; i < values.Length; i++)
        {
            WriteInt(values[i]);
            if (i < values.Length - 1)
                WriteSpace();
        }
        EndArray();
    }

    /// <summary>
    /// Writes the six values without brackets; WriteMatrixEntry adds them.
    /// </summary>
    public void WriteMatrix(TransformMatrix matrix)
    {
        WriteFloat(matrix.elgc());
        WriteSpace();
        WriteFloat(matrix.elgd());
        WriteSpace();
        WriteFloat(matrix.elge());
        WriteSpace();
        WriteFloat(matrix.elgf());
        WriteSpace();
        WriteFloat(matrix.elgg());
        WriteSpace();
        WriteFloat(matrix.elgh());
    }

    /// <summary>
    /// Only each char's low byte is written, so chars above 255 lose their high byte.
    /// </summary>
    protected void WriteAscii(string value)
    {
        foreach (char c in value)
            Output.WriteByte((byte)c);
    }

    /// <summary>
    /// Affects only values written after this call. A null argument switches back to unencrypted
    /// literals.
    /// </summary>
    void IBinaryWriter.SetEncryption(IDataSource encryptor)
    {
        this.encryptor = encryptor;
    }

    public long Position
    {
        get { return Output.Position; }
    }

    internal static string FormatFloat(float value)
    {
        return FormatFloat(value, 8);
    }

    /// <summary>
    /// NaN becomes fixed text instead of going to the formatter. The one-argument overload uses
    /// precision 8.
    /// </summary>
    internal static string FormatFloat(float value, int precision)
    {
        if (float.IsNaN(value))
            return StringTable2.Lookup(-2076847721);
        return NumberFormatter3.dxgm(value, precision);
    }
}
