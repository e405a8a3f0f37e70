/*
 * Writes JSON-style text straight to a TextWriter: objects, arrays, constructors, property names,
 * comments, raw text and scalar values. Each public write first calls a base-class Begin method
 * and then emits its characters. A char escape table is rebuilt whenever the quote char changes or
 * the writer is reset. One scratch char buffer is rented lazily and reused for escaping, dates and
 * numbers, then released on Close. Indentation comes from a cached array holding the writer's
 * newline plus twelve indent chars.
 */
using System;
internal sealed class IValueSink2 : ConversionTarget
{
    /// <summary>
    /// Every token goes straight to this writer. Close flushes it always, but disposes it only when
    /// GetCloseOutput returns true.
    /// </summary>
    private readonly System.IO.TextWriter _writer;

    /// <summary>
    /// Created on the first byte-array write by GetBase64Writer and reused after that, so every
    /// base64 write goes to the same TextWriter.
    /// </summary>
    private Base64StreamWriter _base64Writer;

    private char _indentChar;

    private int _indentation;

    private char _quoteChar;

    private bool _quoteName;

    /// <summary>
    /// Lookup table chosen from the current escape handling and quote char. It must be rebuilt
    /// whenever either changes, or a string could contain an unescaped quote that ends it early.
    /// </summary>
    private bool[] _charEscapeFlags;

    /// <summary>
    /// Scratch buffer rented from the pool with 35 chars. It holds number digits and quoted dates,
    /// and the escape codec may swap it. It is null until first needed and again after Close.
    /// </summary>
    private char[] _writeBuffer;

    private IArrayAccessor<char> _arrayPool;

    /// <summary>
    /// Cache holding the writer's NewLine followed by twelve indent chars. Setting null forces
    /// SetIndentChars to rebuild it.
    /// </summary>
    private char[] _indentChars;

    public IValueSink2(System.IO.TextWriter textWriter)
    {
        if (textWriter == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-922962502));
        }

        _writer = textWriter;
        _quoteChar = '"';
        _quoteName = true;
        _indentChar = ' ';
        _indentation = 2;
        // The escape table has to exist before the first string write, because WriteEscapedString
        // reads it without checking it.
        UpdateCharEscapeFlags();
    }

    private Base64StreamWriter GetBase64Writer()
    {
        if (_base64Writer == null)
        {
            _base64Writer = new Base64StreamWriter(_writer);
        }

        return _base64Writer;
    }

    public int GetIndentation()
    {
        return _indentation;
    }

    /// <summary>
    /// Negative widths are rejected. Zero is allowed and makes WriteIndent write only the newline.
    /// </summary>
    public void SetIndentation(int value)
    {
        if (value < 0)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-922962545));
        }

        _indentation = value;
    }

    public char GetQuoteChar()
    {
        return _quoteChar;
    }

    public void SetQuoteChar(char value)
    {
        // Only the double and single quote are accepted, and any other char throws. A change
        // refreshes the escape table because the new quote char itself has to be escaped.
        switch (value)
        {
            case '"':
            case '\'':
                _quoteChar = value;
                UpdateCharEscapeFlags();
                return;
        }

        throw new System.ArgumentException(ResourceStrings2.GetString(-922962561));
    }

    public char GetIndentChar()
    {
        return _indentChar;
    }

    public void SetIndentChar(char value)
    {
        // The cached indent array is dropped only on a real change, and WriteIndent rebuilds it
        // when it next runs.
        if (value != _indentChar)
        {
            _indentChar = value;
            _indentChars = null;
        }
    }

    public override void Flush2()
    {
        _writer.Flush();
    }

    public override void Close()
    {
        // The base class closes first. The pooled buffer is then returned and the output flushed,
        // and disposed only if GetCloseOutput allows it.
        base.Close();
        CloseBufferAndWriter();
    }

    private void CloseBufferAndWriter()
    {
        if (_writeBuffer != null)
        {
            CharArrayHelper.ReleaseCharArray(_arrayPool, _writeBuffer);
            // Clearing the field makes a later EnsureWriteBuffer rent a fresh array instead of
            // touching one already handed back to the pool.
            _writeBuffer = null;
        }

        _writer?.Flush();
        if (GetCloseOutput())
        {
            _writer?.Dispose();
        }
    }

    public override void WriteStartObject()
    {
        // The base-class bookkeeping for the new container runs before the opening bracket is
        // written.
        BeginContainer(JsonTokenType.StartObject, JsonTokenType2.Object);
        _writer.Write('{');
    }

    public override void WriteStartArray()
    {
        BeginContainer(JsonTokenType.StartArray, JsonTokenType2.Array);
        _writer.Write('[');
    }

    public override void WriteStartConstructor(string name)
    {
        BeginContainer(JsonTokenType.StartConstructor, JsonTokenType2.Constructor);
        _writer.Write(ResourceStrings2.GetString(-922962678));
        _writer.Write(name);
        _writer.Write('(');
    }

    protected override void WriteEnd(JsonTokenType token)
    {
        // Maps each closing token to its char. Any other token throws a LoadFailureException whose
        // message ends with the token's name.
        switch (token)
        {
            case JsonTokenType.EndObject:
                _writer.Write('}');
                return;

            case JsonTokenType.EndArray:
                _writer.Write(']');
                return;

            case JsonTokenType.EndConstructor:
                _writer.Write(')');
                return;

            default:
                throw LoadFailureException.Create(this, ResourceStrings2.GetString(-922962657) + token.ToString(), null);
        }
    }

    public override void WritePropertyName(string name)
    {
        BeginPropertyName(name);
        WriteEscapedString(name, _quoteName);
        _writer.Write(':');
    }

    public override void WritePropertyName(string name, bool escape)
    {
        BeginPropertyName(name);
        // With escape false the name is written verbatim, with quotes only when _quoteName is set.
        // The caller must then make sure the name holds nothing that needs escaping.
        if (escape)
        {
            WriteEscapedString(name, _quoteName);
        }
        else
        {
            if (_quoteName)
            {
                _writer.Write(_quoteChar);
            }

            _writer.Write(name);
            if (_quoteName)
            {
                _writer.Write(_quoteChar);
            }
        }

        _writer.Write(':');
    }

    internal override void OnReset()
    {
        UpdateCharEscapeFlags();
    }

    private void UpdateCharEscapeFlags()
    {
        _charEscapeFlags = StepStringCodec.SelectCharMap(GetEscapeHandling(), _quoteChar);
    }

    protected override void WriteIndent()
    {
        // Width is nesting depth times _indentation, written in chunks of at most 12. Example:
        // depth 15 with indentation 2 gives 30. The writer emits the newline plus 12 chars, then
        // 12, then 6, then stops because 6 - 12 is not above zero.
        int currentIndentCount = GetTop() * _indentation;
        int newLineLength = SetIndentChars();
        _writer.Write(_indentChars, 0, newLineLength + System.Math.Min(currentIndentCount, 12));
        while ((currentIndentCount -= 12) > 0)
        {
            _writer.Write(_indentChars, newLineLength, System.Math.Min(currentIndentCount, 12));
        }
    }

    private int SetIndentChars()
    {
        string newLine = _writer.NewLine;
        int newLineLength = newLine.Length;
        // The cached array is reused only if its length and its leading newline chars still match,
        // since the writer's NewLine can change between calls.
        bool match = _indentChars != null && _indentChars.Length == 12 + newLineLength;
        if (match)
        {
            for (int index = 0; index != newLineLength; index++)
            {
                if (newLine[index] != _indentChars[index])
                {
                    match = false;
                    break;
                }
            }
        }

        if (!match)
        {
            _indentChars = (newLine + new string(_indentChar, 12)).ToCharArray();
        }

        return newLineLength;
    }

    protected override void WriteValueDelimiter()
    {
        _writer.Write(',');
    }

    protected override void WriteIndentSpace()
    {
        _writer.Write(' ');
    }

    private void WriteLiteral(string text)
    {
        _writer.Write(text);
    }

    public override void WriteValue(object value)
    {
        base.WriteValue(value);
    }

    public override void WriteNull()
    {
        BeginValue(JsonTokenType.Null);
        WriteLiteral(LiteralFormatter.InfinityText);
    }

    public override void WriteUndefined()
    {
        BeginValue(JsonTokenType.Undefined);
        WriteLiteral(LiteralFormatter.ScalarTextOne);
    }

    public override void WriteRawValue(string json)
    {
        BeginValue(JsonTokenType.Undefined);
        _writer.Write(json);
    }

    public override void WriteValue(string value)
    {
        BeginValue(JsonTokenType.String);
        // A null string still counts as a String token for the base class, but it writes the same
        // literal that WriteNull writes.
        if (value == null)
        {
            WriteLiteral(LiteralFormatter.InfinityText);
            return;
        }

        WriteEscapedString(value, true);
    }

    private void WriteEscapedString(string value, bool quote)
    {
        // The buffer is rented first and passed by ref, so the codec can replace it and the field
        // keeps whatever array it ends up with.
        EnsureWriteBuffer();
        StepStringCodec.WriteEscaped(_writer, value, _quoteChar, quote, _charEscapeFlags, GetEscapeHandling(), _arrayPool, ref _writeBuffer);
    }

    public override void WriteValue(int value)
    {
        BeginValue(JsonTokenType.Integer);
        WriteIntegerValue(value);
    }

    [System.CLSCompliantAttribute(false)]
    public override void WriteValue(uint value)
    {
        BeginValue(JsonTokenType.Integer);
        // Widened to long so values above int.MaxValue stay positive.
        WriteIntegerValue((long)value);
    }

    public override void WriteValue(long value)
    {
        BeginValue(JsonTokenType.Integer);
        WriteIntegerValue(value);
    }

    [System.CLSCompliantAttribute(false)]
    public override void WriteValue(ulong value)
    {
        BeginValue(JsonTokenType.Integer);
        // Goes straight to the unsigned path with negative false, because a ulong can exceed
        // long's range.
        WriteIntegerValue(value, false);
    }

    public override void WriteValue(float value)
    {
        BeginValue(JsonTokenType.Float);
        WriteLiteral(LiteralFormatter.FormatFloat(value, GetFloatFormat(), GetQuoteChar(), false));
    }

    public override void WriteValue(float? value)
    {
        // A null value is handed to WriteNull, which does its own BeginValue, so no Float token is
        // begun here.
        if (value == null)
        {
            WriteNull();
            return;
        }

        BeginValue(JsonTokenType.Float);
        WriteLiteral(LiteralFormatter.FormatFloat(value.GetValueOrDefault(), GetFloatFormat(), GetQuoteChar(), true));
    }

    public override void WriteValue(double value)
    {
        BeginValue(JsonTokenType.Float);
        WriteLiteral(LiteralFormatter.FormatDouble(value, GetFloatFormat(), GetQuoteChar(), false));
    }

    public override void WriteValue(double? value)
    {
        if (value == null)
        {
            WriteNull();
            return;
        }

        BeginValue(JsonTokenType.Float);
        WriteLiteral(LiteralFormatter.FormatDouble(value.GetValueOrDefault(), GetFloatFormat(), GetQuoteChar(), true));
    }

    public override void WriteValue(bool value)
    {
        BeginValue(JsonTokenType.Boolean);
        WriteLiteral(LiteralFormatter.FormatBool(value));
    }

    public override void WriteValue(short value)
    {
        BeginValue(JsonTokenType.Integer);
        WriteIntegerValue((int)value);
    }

    [System.CLSCompliantAttribute(false)]
    public override void WriteValue(ushort value)
    {
        BeginValue(JsonTokenType.Integer);
        WriteIntegerValue((int)value);
    }

    public override void WriteValue(char value)
    {
        BeginValue(JsonTokenType.String);
        WriteLiteral(LiteralFormatter.FormatChar(value));
    }

    public override void WriteValue(byte value)
    {
        BeginValue(JsonTokenType.Integer);
        WriteIntegerValue((int)value);
    }

    [System.CLSCompliantAttribute(false)]
    public override void WriteValue(sbyte value)
    {
        BeginValue(JsonTokenType.Integer);
        WriteIntegerValue((int)value);
    }

    public override void WriteValue(decimal value)
    {
        BeginValue(JsonTokenType.Float);
        WriteLiteral(LiteralFormatter.FormatDecimal(value));
    }

    public override void WriteValue(System.DateTime value)
    {
        BeginValue(JsonTokenType.Date);
        // The time-zone conversion comes first. If there is no custom format string, the value is
        // written from the scratch buffer. Otherwise it is formatted with the culture and put
        // between quote chars without escaping.
        value = DateFormatter.ConvertKind(value, GetDateTimeZoneHandling());
        if (StringHelpers.IsNullOrEmpty(GetDateFormatString()))
        {
            int length = WriteDateTimeToBuffer(value);
            _writer.Write(_writeBuffer, 0, length);
            return;
        }

        _writer.Write(_quoteChar);
        _writer.Write(value.ToString(GetDateFormatString(), GetCulture()));
        _writer.Write(_quoteChar);
    }

    private int WriteDateTimeToBuffer(System.DateTime value)
    {
        EnsureWriteBuffer();
        int position = 0;
        // Buffer layout is quote char, date chars from DateFormatter, then quote char. The
        // returned length covers all three parts.
        _writeBuffer[position++] = _quoteChar;
        position = DateFormatter.WriteDateTime(_writeBuffer, position, value, null, value.Kind, GetDateFormatHandling());
        _writeBuffer[position++] = _quoteChar;
        return position;
    }

    public override void WriteValue(byte[] value)
    {
        if (value == null)
        {
            WriteNull();
            return;
        }

        // The flush comes before the closing quote, so any output the base64 writer is still
        // holding lands inside the quotes.
        BeginValue(JsonTokenType.Bytes);
        _writer.Write(_quoteChar);
        GetBase64Writer().Write(value, 0, value.Length);
        GetBase64Writer().Flush();
        _writer.Write(_quoteChar);
    }

    public override void WriteValue(System.Guid value)
    {
        BeginValue(JsonTokenType.String);
        // The Guid text is written between quote chars without passing through the escape codec.
        string text = value.ToString(ResourceStrings2.GetString(-923455177));
        _writer.Write(_quoteChar);
        _writer.Write(text);
        _writer.Write(_quoteChar);
    }

    public override void WriteValue(System.TimeSpan value)
    {
        BeginValue(JsonTokenType.String);
        string text = value.ToString();
        _writer.Write(_quoteChar);
        _writer.Write(text);
        _writer.Write(_quoteChar);
    }

    public override void WriteValue(System.Uri value)
    {
        if (value == null)
        {
            WriteNull();
            return;
        }

        BeginValue(JsonTokenType.String);
        // Uses OriginalString as given, quoted and escaped like any other string.
        WriteEscapedString(value.OriginalString, true);
    }

    public override void WriteComment(string text)
    {
        BeginComment();
        // The comment text sits between two delimiters from the resource table and is written raw,
        // with no escaping.
        _writer.Write(ResourceStrings2.GetString(-923465421));
        _writer.Write(text);
        _writer.Write(ResourceStrings2.GetString(-923465414));
    }

    public override void WriteRaw(string json)
    {
        BeginRaw(json);
        _writer.Write(json);
    }

    private void EnsureWriteBuffer()
    {
        if (_writeBuffer == null)
        {
            // 35 chars covers the longest ulong (20 digits) plus a sign. The buffer is only rented
            // when none is held.
            _writeBuffer = CharArrayHelper.ToCharArray(_arrayPool, 35);
        }
    }

    private void WriteIntegerValue(long value)
    {
        // Single digits skip the buffer. For example 7 becomes (char)(48 + 7), which is '7'.
        if (value >= 0L && value <= 9L)
        {
            _writer.Write((char)(48L + value));
            return;
        }

        bool negative = value < 0L;
        // Negatives pass their magnitude with a sign flag. For example -42 becomes 42 with
        // negative true, which is written as "-42".
        WriteIntegerValue((ulong)(negative ? -value : value), negative);
    }

    private void WriteIntegerValue(ulong value, bool negative)
    {
        if (!negative & value <= 9ul)
        {
            _writer.Write((char)(48ul + value));
            return;
        }

        int length = WriteNumberToBuffer(value, negative);
        _writer.Write(_writeBuffer, 0, length);
    }

    private int WriteNumberToBuffer(ulong value, bool negative)
    {
        // Values that fit in 32 bits use the cheaper uint path.
        if (value <= 4294967295ul)
        {
            return WriteNumberToBuffer((uint)value, negative);
        }

        EnsureWriteBuffer();
        // Digits are counted first so they can be filled right to left. Example: -12345678901 has
        // 11 digits, so the total is 12, '-' goes at index 0 and the digits fill indices 11 down
        // to 1.
        int totalLength = DigitMath.CountDigits(value);
        if (negative)
        {
            totalLength++;
            _writeBuffer[0] = '-';
        }

        int index = totalLength;
        do
        {
            ulong quotient = value / 10ul;
            // The remainder is computed as value minus quotient times ten, which reuses the
            // division instead of a separate modulo.
            ulong digit = value - quotient * 10ul;
            _writeBuffer[index = index - 1] = (char)(48ul + digit);
            value = quotient;
        }
        while (value != 0ul);
        return totalLength;
    }

    private void WriteIntegerValue(int value)
    {
        if (value >= 0 && value <= 9)
        {
            _writer.Write((char)(48 + value));
            return;
        }

        bool negative = value < 0;
        // Same sign handling as the long overload, narrowed to the uint path.
        WriteIntegerValue((uint)(negative ? -value : value), negative);
    }

    private void WriteIntegerValue(uint value, bool negative)
    {
        if (!negative & value <= 9u)
        {
            _writer.Write((char)(48u + value));
            return;
        }

        int length = WriteNumberToBuffer(value, negative);
        _writer.Write(_writeBuffer, 0, length);
    }

    private int WriteNumberToBuffer(uint value, bool negative)
    {
        EnsureWriteBuffer();
        // Same right-to-left fill as the ulong version. Example: 305 gives 3 digits, so index 2
        // gets '5', index 1 gets '0' and index 0 gets '3'.
        int totalLength = DigitMath.CountDigits(value);
        if (negative)
        {
            totalLength++;
            _writeBuffer[0] = '-';
        }

        int index = totalLength;
        do
        {
            uint quotient = value / 10u;
            uint digit = value - quotient * 10u;
            _writeBuffer[index = index - 1] = (char)(48u + digit);
            value = quotient;
        }
        while (value != 0u);
        return totalLength;
    }
}
