using System.Collections.Generic;
using System.IO;

internal sealed class ContentStreamWriter2 : PdfWriter
{
    /// <summary>
    /// Created lazily by GetResourceRegistry on first use, then reused for every later
    /// WriteResource or WriteResourceWithOperator call on this writer.
    /// </summary>
    private ResourceRegistry3 mResourceRegistry;

    internal ContentStreamWriter2(Stream s)
        : base(s)
    {
    }

    /// <summary>
    /// Ends the token with a space so the next token follows on the same line; WriteCommand ends
    /// with a newline instead.
    /// </summary>
    public void WriteOperator(string str)
    {
        Write(str);
        WriteSpace();
    }

    public void WriteCommand(string str)
    {
        Write(str);
        WriteNewLine();
    }

    public void WriteFormatted(string format, string objNumber)
    {
        WriteCommand(string.Format(format, objNumber));
    }

    public void WriteFormattedTwo(string format, string objNumber, string fontSize)
    {
        WriteCommand(string.Format(format, objNumber, fontSize));
    }

    internal void WriteObject(TransformMatrix matrix)
    {
        // The matrix is written as an array, then a space, then a fixed command token.
        BeginArray();
        this.WriteMatrix(matrix);
        EndArray();
        WriteSpace();
        WriteCommand(StringTable2.Lookup(-2076718372));
    }

    internal void WriteImage(byte[] data, Compressor compressor, string key)
    {
        string[] filters = null;
        // The first filter name is always present; the compressor's own filter is added after it
        // only when FilterName returns non-null.
        if (compressor.FilterName() == null)
            filters = new string[] { StringTable2.Lookup(-2076718385) };
        else
            filters = new string[] { StringTable2.Lookup(-2076718385), compressor.FilterName() };

        this.WriteFormatted(StringTable2.Lookup(-2076715407), key);
        WriteCommand(StringTable2.Lookup(-2076718350));
        BeginDictionary();
        this.WriteNamedArray(StringTable2.Lookup(-2076965417), filters);
        // The null entry keeps the first filter without parameters, so the compressor's parameters
        // line up with its filter in second place.
        if (compressor.HasDecodeParams())
        {
            WriteNamedKey(StringTable2.Lookup(-2076954994));
            BeginArray();
            WriteNull();
            WriteSpace();
            compressor.WriteDecodeParams(this);
            EndArray();
        }
        EndDictionary();
        this.WriteNameEntry(StringTable2.Lookup(-2076718368));
        WriteCommand(StringTable2.Lookup(-2076717812));
        // The raw bytes are encoded and written on their own line between two fixed command lines.
        WriteCommand(DataEncoder.Encode(data, false, true));
        WriteCommand(StringTable2.Lookup(-2076718639));
    }

    private ResourceRegistry3 GetResourceRegistry()
    {
        if (mResourceRegistry == null)
            mResourceRegistry = new ResourceRegistry3(this);
        return mResourceRegistry;
    }

    internal void WriteResource(PathData name)
    {
        this.GetResourceRegistry().Register(name);
    }

    internal void WriteResourceWithOperator(PathData name)
    {
        this.GetResourceRegistry().Register(name);
        WriteCommand(StringTable2.Lookup(-2076939325));
    }

    internal void WriteEscapedText(string value)
    {
        BeginLiteralString();
        // Code points are walked instead of chars, and each one is turned back into one or two
        // chars before writing.
        using (IEnumerator<int> enumerator = new CodePointEnumerator(value).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int code = enumerator.Current;
                string chars = UnicodeHelper2.CodePointToString(code);
                WriteLiteralChar(chars[0]);
                if (chars.Length > 1)
                    WriteLiteralChar(chars[1]);
            }
        }
        EndLiteralString();
    }

    private void WriteLiteralChar(int value)
    {
        // A value up to 255 goes out as one raw byte. Parentheses (40, 41) and backslash (92) get
        // a preceding backslash so they cannot end or break the literal string. For example, "("
        // becomes two bytes, 92 then 40.
        if (value <= 255)
        {
            if (value == 40 || value == 41 || value == 92)
                Output().WriteByte((byte)92);
            Output().WriteByte((byte)value);
            return;
        }
        Write(value);
    }

    internal void WriteReal(float value)
    {
        Write(NumberFormatter3.FormatReal(value));
    }

    internal void WriteRealValue(float value)
    {
        Write(NumberFormatter3.FormatRealValue(value));
    }

    public void WriteNameValueIfNotEmpty(string key, string value)
    {
        // Nothing, not even the key, is written when the value fails StringHelper.IsValid.
        if (StringHelper.IsValid(value) == false)
            return;

        this.WriteNameEntry(key);
        Write(value);
    }

    internal void WriteNamedArray(string n, string[] values)
    {
        WriteNamedKey(n);
        WriteSpace();
        this.WriteArray(values);
    }

    internal void WriteArray(string[] values)
    {
        BeginArray();
        for (int i = 0; i < values.Length; i++)
        {
            Write(values[i]);
            // Spaces go only between elements: {"a","b"} gives a, space, b inside the array
            // delimiters. An empty array writes just the delimiters.
            if (i < values.Length - 1)
                WriteSpace();
        }
        EndArray();
    }

    internal static string FormatColorRgb(ColorValue2 color)
    {
        // Each 0–255 channel is scaled to 0–1, so 255 gives 1 and 51 gives 0.2.
        return string.Format(StringTable2.Lookup(-2076717761), PdfWriter.FormatFloat(color.GetRed() / 255.0f), PdfWriter.FormatFloat(color.GetGreen() / 255.0f), PdfWriter.FormatFloat(color.GetBlue() / 255.0f));
    }
}
