using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

internal sealed class ObjectWriter : JsonWriter
{
    private readonly TextWriter writer;
    private Base64StreamWriter base64Encoder;
    private char indentChar;
    private int indentation;
    private char quoteChar;
    private bool quoteName;
    private bool[] charEscapeFlags;
    private char[] writeBuffer;
    private IArrayProvider<char> arrayPool;
    private char[] indentChars;
    public ObjectWriter(TextWriter jsonTextWriter)
    {
        if (jsonTextWriter == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523558721));
        }

        this.writer = jsonTextWriter;
        this.quoteChar = '"';
        this.quoteName = true;
        this.indentChar = ' ';
        this.indentation = 2;
        this.UpdateCharEscapeFlags();
    }
    private Base64StreamWriter Base64Encoder
    {
        get
        {
            if (this.base64Encoder == null)
            {
                this.base64Encoder = new Base64StreamWriter(this.writer);
            }

            return this.base64Encoder;
        }
    }
    /// <summary>
    /// Gets the array pool.
    /// </summary>
    /// <value>The array pool.</value>
    public IArrayProvider<char> GetCharPool() => this.arrayPool;
    public void SetCharPool(IArrayProvider<char> value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523558730));
        }

        this.arrayPool = value;
    }
    /// <summary>
    /// Get or set how many <see cref="T:IndentChar"/>s to write for each level in the hierarchy when <see cref="F:Formatting"/> is set to <c>Formatting.Indented</c>.
    /// </summary>
    /// <value>The indentation.</value>
    public int GetIndentation() => this.indentation;
    public void SetIndentation(int value)
    {
        if (value < 0)
        {
            throw new ArgumentException(StringTable.GetString(1523558719));
        }

        this.indentation = value;
    }
    /// <summary>
    /// Get or set which character to use to quote attribute values.
    /// </summary>
    /// <value>The quote char.</value>
    public char GetQuoteChar() => this.quoteChar;
    public void SetQuoteChar(char value)
    {
        switch (value)
        {
            case '"':
            case '\'':
                this.quoteChar = value;
                this.UpdateCharEscapeFlags();
                return;
        }

        throw new ArgumentException(StringTable.GetString(1523558671));
    }
    /// <summary>
    /// Get or set which character to use to indent when <see cref="P:Formatting"/> is set to <c>Formatting.Indented</c>.
    /// </summary>
    /// <value>The indent char.</value>
    public char GetIndentChar() => this.indentChar;
    public void SetIndentChar(char value)
    {
        if (value != this.indentChar)
        {
            this.indentChar = value;
            this.indentChars = null;
        }
    }
    /// <summary>
    /// Get or set a value indicating whether object names will be surrounded with quotes.
    /// </summary>
    /// <value><c>true</c> if quote name; otherwise, <c>false</c>.</value>
    public bool GetQuoteName() => this.quoteName;
    public void SetQuoteName(bool value)
    {
        this.quoteName = value;
    }
    /// <summary>
    /// Flushes whatever is in the buffer to the underlying Stream/TextReader and also flushes the underlying Stream/TextReader.
    /// </summary>
    public override void Flush()
    {
        this.writer.Flush();
    }

    /// <summary>
    /// Closes this writer and releases the write buffer.
    /// </summary>
    public override void Close2()
    {
        base.Close2();
        this.CloseBufferAndWriter();
    }
    private void CloseBufferAndWriter()
    {
        if (this.writeBuffer != null)
        {
            CharBufferHelper.WriteChars(this.arrayPool, this.writeBuffer);
            this.writeBuffer = null;
        }

        if (this.aroi())
        {
            this.writer?.Close();
        }
    }
    /// <summary>
    /// Writes the beginning of a Json object.
    /// </summary>
    public override void WriteStartObject()
    {
        this.arqd(JsonToken.StartObject, ContainerType.Object);
        this.writer.Write('{');
    }
    /// <summary>
    /// Writes the beginning of a Json array.
    /// </summary>
    public override void WriteStartArray()
    {
        this.arqd(JsonToken.StartArray, ContainerType.Array);
        this.writer.Write('[');
    }
    /// <summary>
    /// Writes the start of a constructor with the given name.
    /// </summary>
    /// <param name="name">The name of the constructor.</param>
    public override void WriteStartConstructor(string name)
    {
        this.arqd(JsonToken.StartConstructor, ContainerType.Constructor);
        this.writer.Write(StringTable.GetString(1523558842));
        this.writer.Write(name);
        this.writer.Write('(');
    }
    /// <summary>
    /// Writes the specified end token.
    /// </summary>
    /// <param name="token">The end token to write.</param>
    protected override void WriteEnd(JsonToken token)
    {
        switch (token)
        {
            case JsonToken.EndObject:
                this.writer.Write('}');
                return;
            case JsonToken.EndArray:
                this.writer.Write(']');
                return;
            case JsonToken.EndConstructor:
                this.writer.Write(')');
                return;
            default:
                throw JsonPathException.Create(this, StringTable.GetString(1523558831) + token.ToString(), null);
        }
    }
    /// <summary>
    /// Writes the property name of a name/value pair on a Json object.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    public override void WritePropertyName(string name)
    {
        this.arqb(name);
        this.WriteEscapedString(name, this.quoteName);
        this.writer.Write(':');
    }
    /// <summary>
    /// Writes the property name of a name/value pair on a Json object.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    /// <param name="escape">A flag to indicate whether the text should be escaped when it is written as a JSON property name.</param>
    public override void WritePropertyName(string name, bool escape)
    {
        this.arqb(name);
        if (escape)
        {
            this.WriteEscapedString(name, this.quoteName);
        }
        else
        {
            if (this.quoteName)
            {
                this.writer.Write(this.quoteChar);
            }

            this.writer.Write(name);
            if (this.quoteName)
            {
                this.writer.Write(this.quoteChar);
            }
        }

        this.writer.Write(':');
    }
    internal override void ResetState()
    {
        this.UpdateCharEscapeFlags();
    }

    private void UpdateCharEscapeFlags()
    {
        this.charEscapeFlags = JsonStringEscaper.SelectEscapeTable(this.arow(), this.quoteChar);
    }

    protected override void WriteIndentation()
    {
        int num = this.arom() * this.indentation;
        int num2 = this.SetIndentChars();
        this.writer.Write(this.indentChars, 0, num2 + Math.Min(num, 12));
        while ((num = num - 12) > 0)
        {
            this.writer.Write(this.indentChars, num2, Math.Min(num, 12));
        }
    }

    private int SetIndentChars()
    {
        string newLine = this.writer.NewLine;
        int result = newLine.Length;
        bool flag = this.indentChars != null && this.indentChars.Length == 12 + result;
        if (flag)
        {
            for (int i = 0; i != result; i++)
            {
                if (newLine[i] != this.indentChars[i])
                {
                    flag = false;
                    break;
                }
            }
        }

        if (!flag)
        {
            this.indentChars = (newLine + new string(this.indentChar, 12)).ToCharArray();
        }
        return result;
    }

    protected override void WriteValueDelimiter()
    {
        this.writer.Write(',');
    }

    protected override void WriteSpaceSeparator()
    {
        this.writer.Write(' ');
    }
    /// <summary>
    /// Writes a token which has no value.
    /// </summary>
    /// <param name="token">The Json token to write.</param>
    private void WriteValueInternal(string token, JsonToken type)
    {
        this.writer.Write(token);
    }

    public override void WriteValue(object value)
    {
        base.WriteValue(value);
    }

    /// <summary>
    /// Writes a null value.
    /// </summary>
    public override void WriteNull()
    {
        this.arqe(JsonToken.Null);
        this.WriteValueInternal(JsonHelper.NullLiteral, JsonToken.Null);
    }
    /// <summary>
    /// Writes an undefined value.
    /// </summary>
    public override void WriteUndefined()
    {
        this.arqe(JsonToken.Undefined);
        this.WriteValueInternal(JsonHelper.diil, JsonToken.Undefined);
    }
    /// <summary>
    /// Writes raw JSON.
    /// </summary>
    /// <param name="json">The raw JSON to write.</param>
    public override void WriteRaw(string json)
    {
        this.arqc();
        this.writer.Write(json);
    }
    /// <summary>
    /// Writes a string value.
    /// </summary>
    /// <param name="value">The string value to write.</param>
    public override void WriteValue(string value)
    {
        this.arqe(JsonToken.String);
        if (value == null)
        {
            this.WriteValueInternal(JsonHelper.NullLiteral, JsonToken.Null);
            return;
        }

        this.WriteEscapedString(value, true);
    }
    private void WriteEscapedString(string value, bool quote)
    {
        this.EnsureWriteBuffer();
        JsonStringEscaper.WriteEscaped(this.writer, value, this.quoteChar, quote, this.charEscapeFlags, this.arow(), this.arrayPool, ref this.writeBuffer);
    }

    public override void WriteValue(int value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue(value);
    }
    /// <summary>
    /// Writes an unsigned integer value.
    /// </summary>
    /// <param name="value">The unsigned integer value to write.</param>
    [CLSCompliant(false)]
    public override void WriteValue(uint value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue((long)value);
    }
    /// <summary>
    /// Writes a signed 64-bit integer value.
    /// </summary>
    /// <param name="value">The signed 64-bit integer value to write.</param>
    public override void WriteValue(long value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue(value);
    }
    /// <summary>
    /// Writes an unsigned 64-bit integer value.
    /// </summary>
    /// <param name="value">The unsigned 64-bit integer value to write.</param>
    [CLSCompliant(false)]
    public override void WriteValue(ulong value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue(value, false);
    }
    /// <summary>
    /// Writes a float value.
    /// </summary>
    /// <param name="value">The float value to write.</param>
    public override void WriteValue(float value)
    {
        this.arqe(JsonToken.Float);
        this.WriteValueInternal(JsonHelper.ToJsonLiteral(value, this.aroy(), this.GetQuoteChar(), false), JsonToken.Float);
    }
    /// <summary>
    /// Writes a float value.
    /// </summary>
    /// <param name="value">The float value to write.</param>
    public override void WriteValue(float? value)
    {
        if (!value.HasValue)
        {
            this.WriteNull();
            return;
        }

        this.arqe(JsonToken.Float);
        this.WriteValueInternal(JsonHelper.ToJsonLiteral(value.GetValueOrDefault(), this.aroy(), this.GetQuoteChar(), true), JsonToken.Float);
    }
    /// <summary>
    /// Writes a double value.
    /// </summary>
    /// <param name="value">The double value to write.</param>
    public override void WriteValue(double value)
    {
        this.arqe(JsonToken.Float);
        this.WriteValueInternal(JsonHelper.ToJsonLiteral(value, this.aroy(), this.GetQuoteChar(), false), JsonToken.Float);
    }
    /// <summary>
    /// Writes a double value.
    /// </summary>
    /// <param name="value">The double value to write.</param>
    public override void WriteValue(double? value)
    {
        if (!value.HasValue)
        {
            this.WriteNull();
            return;
        }

        this.arqe(JsonToken.Float);
        this.WriteValueInternal(JsonHelper.ToJsonLiteral(value.GetValueOrDefault(), this.aroy(), this.GetQuoteChar(), true), JsonToken.Float);
    }
    /// <summary>
    /// Writes a boolean value.
    /// </summary>
    /// <param name="value">The boolean value to write.</param>
    public override void WriteValue(bool value)
    {
        this.arqe(JsonToken.Boolean);
        this.WriteValueInternal(JsonHelper.ToJsonLiteral(value), JsonToken.Boolean);
    }
    /// <summary>
    /// Writes a short value.
    /// </summary>
    /// <param name="value">The short value to write.</param>
    public override void WriteValue(short value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue((int)value);
    }
    /// <summary>
    /// Writes an unsigned short value.
    /// </summary>
    /// <param name="value">The unsigned short value to write.</param>
    [CLSCompliant(false)]
    public override void WriteValue(ushort value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue((int)value);
    }
    /// <summary>
    /// Writes a char value.
    /// </summary>
    /// <param name="value">The char value to write.</param>
    public override void WriteValue(char value)
    {
        this.arqe(JsonToken.String);
        this.WriteValueInternal(JsonHelper.ToJsonLiteral(value), JsonToken.String);
    }
    /// <summary>
    /// Writes a byte value.
    /// </summary>
    /// <param name="value">The byte value to write.</param>
    public override void WriteValue(byte value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue((int)value);
    }
    /// <summary>
    /// Writes a signed byte value.
    /// </summary>
    /// <param name="value">The signed byte value to write.</param>
    [CLSCompliant(false)]
    public override void WriteValue(sbyte value)
    {
        this.arqe(JsonToken.Integer);
        this.WriteIntegerValue((int)value);
    }
    /// <summary>
    /// Writes a <see cref="T:decimal"/> Json value.
    /// </summary>
    /// <param name="value">The <see cref="T:decimal"/> Json value to write.</param>
    public override void WriteValue(decimal value)
    {
        this.arqe(JsonToken.Float);
        this.WriteValueInternal(JsonHelper.ToJsonLiteral(value), JsonToken.Float);
    }
    /// <summary>
    /// Writes a <see cref="T:DateTime"/> Json value.
    /// </summary>
    /// <param name="value">Value for <see cref="T:DateTime"/> Json value.</param>
    public override void WriteValue(DateTime value)
    {
        this.arqe(JsonToken.Date);
        value = XmlDateTimeHelper.ConvertKind(value, this.arou());
        if (StringHelper.IsEmpty(this.dqcy))
        {
            int num = this.WriteValueToBuffer(value);
            this.writer.Write(this.writeBuffer, 0, num);
            return;
        }

        this.writer.Write(this.quoteChar);

        this.writer.Write(value.ToString(this.dqcy, this.arpc()));

        this.writer.Write(this.quoteChar);
    }
    private int WriteValueToBuffer(DateTime value)
    {
        this.EnsureWriteBuffer();
        int num = 0;
        this.writeBuffer[num++] = this.quoteChar;
        num = XmlDateTimeHelper.WriteDateTime(this.writeBuffer, num, value, null, value.Kind, this.aros());
        this.writeBuffer[num++] = this.quoteChar;
        return num;
    }
    /// <summary>
    /// Writes a <see cref="T:byte[]"/> value.
    /// </summary>
    /// <param name="value">The <see cref="T:byte[]"/> value to write.</param>
    public override void WriteValue(byte[] value)
    {
        if (value == null)
        {
            this.WriteNull();
            return;
        }

        this.arqe(JsonToken.Bytes);

        this.writer.Write(this.quoteChar);

        this.Base64Encoder.WriteBytes(value, 0, value.Length);
        this.Base64Encoder.FlushPending();

        this.writer.Write(this.quoteChar);
    }
    /// <summary>
    /// Writes a <see cref="T:Guid"/> value.
    /// </summary>
    /// <param name="value">The <see cref="T:Guid"/> value to write.</param>
    public override void WriteValue(Guid value)
    {
        this.arqe(JsonToken.String);

        string text = value.ToString(StringTable.GetString(1522990303), CultureInfo.InvariantCulture);
        this.writer.Write(this.quoteChar);
        this.writer.Write(text);
        this.writer.Write(this.quoteChar);
    }
    /// <summary>
    /// Writes a <see cref="T:TimeSpan"/> value.
    /// </summary>
    /// <param name="value">The <see cref="T:TimeSpan"/> value to write.</param>
    public override void WriteValue(TimeSpan value)
    {
        this.arqe(JsonToken.String);

        string text = value.ToString();
        this.writer.Write(this.quoteChar);
        this.writer.Write(text);
        this.writer.Write(this.quoteChar);
    }
    /// <summary>
    /// Writes a <see cref="T:Uri"/> value.
    /// </summary>
    /// <param name="value">The <see cref="T:Uri"/> value to write.</param>
    public override void WriteValue(Uri value)
    {
        if (value == null)
        {
            this.WriteNull();
            return;
        }

        this.arqe(JsonToken.String);
        this.WriteEscapedString(value.OriginalString, true);
    }
    /// <summary>
    /// Writes a comment.
    /// </summary>
    /// <param name="text">Text to place inside the comment.</param>
    public override void WriteComment(string text)
    {
        this.arqg();

        this.writer.Write(StringTable.GetString(1522975692));
        this.writer.Write(text);
        this.writer.Write(StringTable.GetString(1522975671));
    }
    /// <summary>
    /// Writes json raw value.
    /// </summary>
    /// <param name="json">Json raw value.</param>
    public override void WriteRawValue(string json)
    {
        this.arqf(json);
        this.writer.Write(json);
    }

    private void EnsureWriteBuffer()
    {
        if (this.writeBuffer == null)
        {
            this.writeBuffer = CharBufferHelper.ReadChars(this.arrayPool, 35);
        }
    }
    private void WriteIntegerValue(long value)
    {
        if ((value >= 0 && value <= 9))
        {
            this.writer.Write((char) ('0' + value));
            return;
        }

        bool negative = value < 0;
        this.WriteIntegerValue((ulong)(negative ? -value : value), negative);
    }

    private void WriteIntegerValue(ulong value, bool negative)
    {
        if (!negative && value <= 9)
        {
            this.writer.Write((char) ('0' + value));
            return;
        }

        int count = this.WriteNumberToBuffer(value, negative);
        this.writer.Write(this.writeBuffer, 0, count);
    }

    private int WriteNumberToBuffer(ulong uvalue, bool negative)
    {
        if (uvalue <= 4294967295)
        {
            return this.WriteNumberToBuffer((uint)uvalue, negative);
        }

        this.EnsureWriteBuffer();
        int num = HexDigits.CountDecimalDigits(uvalue);
        if (negative)
        {
            num++;
            this.writeBuffer[0] = '-';
        }

        int num2 = num;
        do
        {
            ulong num3 = uvalue / 10uL;
            ulong num4 = uvalue - num3 * 10uL;
            this.writeBuffer[--num2] = (char)(48uL + num4);
            uvalue = num3;
        } while (uvalue != 0uL);
        return num;
    }
    private void WriteIntegerValue(int value)
    {
        if ((value >= 0 && value <= 9))
        {
            this.writer.Write((char) ('0' + value));
            return;
        }

        bool negative = value < 0;
        this.WriteIntegerValue((uint)(negative ? -value : value), negative);
    }
    private void WriteIntegerValue(uint value, bool negative)
    {
        if (!negative && value <= 9)
        {
            this.writer.Write((char) ('0' + value));
            return;
        }

        int count = this.WriteNumberToBuffer(value, negative);
        this.writer.Write(this.writeBuffer, 0, count);
    }
    private int WriteNumberToBuffer(uint uvalue, bool negative)
    {
        this.EnsureWriteBuffer();
        int num = HexDigits.CountDecimalDigits(uvalue);
        if (negative)
        {
            num++;
            this.writeBuffer[0] = '-';
        }

        int num2 = num;
        do
        {
            uint num3 = uvalue / 10u;
            uint num4 = uvalue - num3 * 10u;
            this.writeBuffer[--num2] = (char) (48u + num4);
            uvalue = num3;
        } while (uvalue != 0u);
        return num;
    }
}
