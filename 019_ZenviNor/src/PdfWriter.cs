/// <summary>
/// Writes text and binary tokens to a stream, truncating each string character to its low byte.
/// Entry helpers write a key, a newline, then the value. Empty strings and DateTime.MinValue are
/// skipped. Arrays, rectangles and matrices go between marker strings, one value per line. Once
/// SetCipher supplies a filter, text is transformed and written as hex between markers. Without a
/// filter, text is written literally, escaping carriage return and bytes 40, 41 and 92. UTF-16 text
/// gets an FE FF prefix. ComputeScaleFactor gives 3 for a largest magnitude of 70000, since 70000 /
/// 32767 is about 2.1.
/// </summary>
internal class PdfWriter
{
    private readonly System.IO.Stream _stream;
    private ByteTransformer _filter;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfWriter"/> class.
    /// </summary>
    /// <param name="s">The Stream.</param>
    public PdfWriter(System.IO.Stream s)
    {
        this._stream = s ?? throw new System.ArgumentNullException(ResourceStrings2.GetString(-922781726));
        this._filter = null;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>The Stream.</returns>
    public System.IO.Stream GetStream()
    {
        return this._stream;
    }

    /// <summary>
    /// Closes the stream
    /// </summary>
    public void Close()
    {
        this._stream.Close();
    }

    public void WriteRawByte(byte d)
    {
        this._stream.WriteByte(d);
    }

    public void WriteRaw(string s)
    {
        for (int i = 0; i < s.Length; i++)
        {
            this._stream.WriteByte((byte)s[i]);
        }
    }

    public void WriteRaw(string format, string arg0)
    {
        this.WriteRaw(string.Format(format, arg0));
    }

    public void WriteRaw(string format, string arg0, string arg1)
    {
        this.WriteRaw(string.Format(format, arg0, arg1));
    }

    public void WriteRaw(string format, string arg0, string arg1, string arg2)
    {
        this.WriteRaw(string.Format(format, arg0, arg1, arg2));
    }

    public void WriteRaw(byte[] buf, int pos, int size)
    {
        this._stream.Write(buf, pos, size);
    }

    public void WriteLine(string s)
    {
        this.WriteRaw(s);
        this.WriteNewLine();
    }

    public void WriteNewLine()
    {
        this.WriteRaw(ResourceStrings2.GetString(-923334665));
    }

    public void WriteRaw(float value)
    {
        this.WriteRaw(FormatFloat(value));
    }

    public void WriteRaw(double value)
    {
        this.WriteRaw(FormatDouble(value));
    }

    public void WriteOperator()
    {
        this.WriteRaw(ResourceStrings2.GetString(-923318997));
    }

    public void WriteOperator(string s)
    {
        this.WriteRaw(s);
        this.WriteOperator();
    }

    public void WriteOperator(string format, string arg0)
    {
        this.WriteOperator(string.Format(format, arg0));
    }

    public void WriteOperator(string format, string arg0, string arg1)
    {
        this.WriteOperator(string.Format(format, arg0, arg1));
    }

    public void WriteOpenMarker()
    {
        this.WriteRaw(ResourceStrings2.GetString(-923439760));
    }

    public void WriteCloseMarker()
    {
        this.WriteRaw(ResourceStrings2.GetString(-923439801));
    }

    public void WriteEntry(string key, string value)
    {
        if (BinaryUtil.IsNonEmpty(value) == false)
        {
            return;
        }

        this.WriteRaw(key);
        this.WriteNewLine();
        this.WriteRaw(value);
    }

    public void WriteEntry(string key, bool value)
    {
        this.WriteEntry(key, GetBool(value));
    }

    private static string GetBool(bool boolean)
    {
        if (boolean)
        {
            return ResourceStrings2.GetString(-923311240);
        }
        else
        {
            return ResourceStrings2.GetString(-923439911);
        }
    }

    public void WriteEntry(string key, bool[] bools)
    {
        this.WriteRaw(key);
        this.WriteNewLine();
        WriteBoolArray(bools);
    }

    public void WriteEntry(string key, float[] values)
    {
        this.WriteRaw(key);
        this.WriteNewLine();
        WriteFloatArray(values);
    }

    public void WriteEntry(string key, int[] ints)
    {
        this.WriteRaw(key);
        this.WriteNewLine();
        WriteIntArray(ints);
    }

    public void WriteNamedHexString(string key, string text)
    {
        if (BinaryUtil.IsNonEmpty(text) == false)
        {
            return;
        }

        this.WriteRaw(key);
        this.WriteUtf16String(text);
    }

    public void WriteNamedText(string key, string unicode, bool hd)
    {
        if (BinaryUtil.IsNonEmpty(unicode) == false)
        {
            return;
        }

        this.WriteRaw(key);
        if (this._filter != null)
        {
            byte[] chars1 = new byte[unicode.Length];
            System.Text.Encoding.ASCII.GetBytes(unicode, 0, unicode.Length, chars1, 0);
            byte[] chars2 = this._filter.TransformToArray(chars1);

            this.WriteRaw(ResourceStrings2.GetString(-923330428));
            this.WriteRaw(BinaryUtil.BytesToHex(chars2));
            this.WriteRaw(ResourceStrings2.GetString(-923330420));
        }
        else
        {
            this.WriteRaw(ResourceStrings2.GetString(-923333573));
            if (hd)
            {
                this.WriteEscaped(unicode);
            }
            else
            {
                this.WriteRaw(unicode);
            }

            this.WriteRaw(ResourceStrings2.GetString(-923333629));
        }
    }

    public void WriteUtf16String(string utf16be)
    {
        if (this._filter != null)
        {
            byte[] chars1 = new byte[(utf16be.Length * 2) + 2];
            chars1[0] = 0xfe;
            chars1[1] = 0xff;
            System.Text.Encoding.BigEndianUnicode.GetBytes(utf16be, 0, utf16be.Length, chars1, 2);
            byte[] chars2 = this._filter.TransformToArray(chars1);

            this.WriteRaw(ResourceStrings2.GetString(-923330428));
            this.WriteRaw(BinaryUtil.BytesToHex(chars2));
            this.WriteRaw(ResourceStrings2.GetString(-923330420));
        }
        else
        {
            this.WriteRaw(ResourceStrings2.GetString(-923333573));
            this.WriteRawByte(unchecked((byte)0xfe));
            this.WriteRawByte(unchecked((byte)0xff));
            for (int i = 0; i < utf16be.Length; i++)
            {
                int intUnicode = utf16be[i];
                this.WriteUnicodeChar(intUnicode);
            }

            this.WriteRaw(ResourceStrings2.GetString(-923333629));
        }
    }

    public void WriteEntry(string key, FloatRect rect)
    {
        this.WriteRaw(key);
        this.WriteNewLine();
        this.WriteRaw(ResourceStrings2.GetString(-923276259));
        this.WriteRaw(rect.GetLeft());
        this.WriteNewLine();
        this.WriteRaw(rect.GetTop());
        this.WriteNewLine();
        this.WriteRaw(rect.GetRight());
        this.WriteNewLine();
        this.WriteRaw(rect.GetBottom());
        this.WriteRaw(ResourceStrings2.GetString(-923330056));
    }

    public void WriteEntry(string key, System.DateTime dt)
    {
        if (dt == System.DateTime.MinValue)
        {
            return;
        }

        string text = string.Format(ResourceStrings2.GetString(-922781705), TextConversion.FormatDateTimeInvariant(dt));
        this.WriteNamedText(key, text, true);
    }

    public void WriteEntry(string key, int i)
    {
        this.WriteEntry(key, TextConversion.FormatInteger(i));
    }

    public void WriteEntry(string key, float f)
    {
        this.WriteEntry(key, FormatFloat(f));
    }

    public void WriteEntry(string key, Transform2 matrix)
    {
        this.WriteRaw(key);
        this.WriteNewLine();
        this.WriteRaw(ResourceStrings2.GetString(-923276259));
        this.WriteMatrix(matrix);
        this.WriteRaw(ResourceStrings2.GetString(-923330056));
    }

    public void WriteEscaped(string s)
    {
        for (int i = 0; i < s.Length; i++)
        {
            this.WriteEscaped((byte)s[i]);
        }
    }

    public void WriteUnicodeChar(int size)
    {
        this.WriteEscaped((byte)(size >> 8));
        this.WriteEscaped((byte)size);
    }

    public void WriteEscaped(byte c)
    {
        if (c == '\r')
        {
            this.WriteRaw(ResourceStrings2.GetString(-922781701));
            return;
        }

        if (c == 40 || c == 41 || c == 92)
        {
            this.WriteRawByte(unchecked((byte)0x5c));
            this.WriteRawByte(c);
            return;
        }
        else
        {
            this.WriteRawByte(c);
        }
    }

    public void WriteBoolArray(bool[] bools)
    {
        this.WriteRaw(ResourceStrings2.GetString(-923276259));

        int i;
        for (i = 0; i < bools.Length; i++)
        {
            this.WriteRaw(GetBool(bools[i]));
            if (i < bools.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.WriteRaw(ResourceStrings2.GetString(-923330056));
    }

    public void WriteFloatArray(float[] floats)
    {
        this.WriteRaw(ResourceStrings2.GetString(-923276259));

        int i;
        for (i = 0; i < floats.Length; i++)
        {
            this.WriteRaw(floats[i]);
            if (i < floats.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.WriteRaw(ResourceStrings2.GetString(-923330056));
    }

    public void WriteIntArray(int[] ints)
    {
        this.WriteRaw(ResourceStrings2.GetString(-923276259));

        int i;
        for (i = 0; i < ints.Length; i++)
        {
            this.WriteRaw(TextConversion.FormatInteger(ints[i]));
            if (i < ints.Length - 1)
            {
                this.WriteNewLine();
            }
        }

        this.WriteRaw(ResourceStrings2.GetString(-923330056));
    }

    public void WriteMatrix(Transform2 m)
    {
        this.WriteRaw(m.GetM11());
        this.WriteNewLine();
        this.WriteRaw(m.GetM12());
        this.WriteNewLine();
        this.WriteRaw(m.GetM21());
        this.WriteNewLine();
        this.WriteRaw(m.GetM22());
        this.WriteNewLine();
        this.WriteRaw(m.GetDx());
        this.WriteNewLine();
        this.WriteRaw(m.GetDy());
    }

    /// <summary>
    /// sets filter for encrypting inside the file
    /// </summary>
    /// <param name="filter"></param>
    internal void SetCipher(ByteTransformer filter)
    {
        this._filter = filter;
    }

    internal static string FormatColor(ArgbColor3 tc)
    {
        string format = ResourceStrings2.GetString(-923304730);

        string r = FormatFloat(tc.Red2() / 255f);

        string g = FormatFloat(tc.Green2() / 255f);

        string b = FormatFloat(tc.Blue2() / 255f);

        return string.Format(format, r, g, b);
    }

    internal static string FormatFloat(float value)
    {
        return TextConversion.FormatFloat(value);
    }

    internal static string FormatDouble(double value)
    {
        return TextConversion.FormatDoubleAltC(value);
    }

    internal static int ComputeScaleFactor(double d1, double d2)
    {
        return (int)(System.Math.Max(System.Math.Abs(d1), System.Math.Abs(d2)) / 32767d) + 1;
    }
}
