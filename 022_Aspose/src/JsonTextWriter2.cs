/*
 * Writes JSON text to a TextWriter one token at a time. Each public write first reports its token
 * to the JsonWriter base through an Internal call, and only then writes its own characters. A
 * single rented char buffer serves string escaping, integers and dates, and it is returned to the
 * pool on close. The setters keep the quote character, the escape flags and the cached indent
 * characters consistent with one another.
 */
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

internal sealed class JsonTextWriter2 : JsonWriter
{
	public JsonTextWriter2(TextWriter textWriter)
	{
		if (textWriter == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109234942));
		}
		this.writer = textWriter;
		// The defaults are double quotes, quoted property names and two indent characters per
		// level.
		this.quoteChar = '"';
		this.quoteName = true;
		this.indentChar = ' ';
		this.indentation = 2;
		// The escape flags depend on the quote character, so they are computed after it is set.
		this.UpdateCharEscapeFlags();
	}

	private Base64StreamWriter Base64Encoder
	{
		get
		{
			// Created on the first byte-array write and reused afterwards.
			if (this.base64Encoder == null)
			{
				this.base64Encoder = new Base64StreamWriter(this.writer);
			}
			return this.base64Encoder;
		}
	}

	public IArrayBuffer<char> GetBufferPool()
	{
		return this.arrayPool;
	}

	public void SetBufferPool(IArrayBuffer<char> value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109234917));
		}
		this.arrayPool = value;
	}

	public int GetIndentation()
	{
		return this.indentation;
	}

	public void SetIndentation(int value)
	{
		// Zero is allowed and gives no indentation.
		if (value < 0)
		{
			throw new ArgumentException(StringTable.DecodeString(2109234704));
		}
		this.indentation = value;
	}

	public char GetQuoteChar()
	{
		return this.quoteChar;
	}

	public void SetQuoteChar(char value)
	{
		// Only double and single quotes are accepted; any other character throws and leaves the
		// current one in place.
		switch (value)
		{
		case '"':
		case '\'':
			this.quoteChar = value;
			// The escape flags are rebuilt so the new quote character gets escaped inside strings.
			this.UpdateCharEscapeFlags();
			return;
		}
		throw new ArgumentException(StringTable.DecodeString(2109234720));
	}

	public char GetIndentChar()
	{
		return this.indentChar;
	}

	public void SetIndentChar(char value)
	{
		if (value != this.indentChar)
		{
			this.indentChar = value;
			// Clearing the cache makes the next indent rebuild its run of characters with the new
			// character.
			this.indentChars = null;
		}
	}

	public bool GetQuoteName()
	{
		return this.quoteName;
	}

	public void SetQuoteName(bool value)
	{
		this.quoteName = value;
	}

	public override void Flush()
	{
		this.writer.Flush();
	}

	public override void Close2()
	{
		base.Close2();
		// The base close runs first. Then the rented buffer goes back to the pool, and the writer
		// is closed only when CloseOutput is set.
		this.CloseBufferAndWriter();
	}

	private void CloseBufferAndWriter()
	{
		if (this.writeBuffer != null)
		{
			BufferPoolExtensions.ReturnBuffer(this.arrayPool, this.writeBuffer);
			this.writeBuffer = null;
		}
		if (base.GetCloseOutput())
		{
			TextWriter textWriter = this.writer;
			if (textWriter != null)
			{
				textWriter.Close();
			}
		}
	}

	public override void WriteStartObject()
	{
		base.InternalWriteStart(JsonToken.StartObject, ValueKind3.Object);
		this.writer.Write('{');
	}

	public override void WriteStartArray()
	{
		base.InternalWriteStart(JsonToken.StartArray, ValueKind3.Array);
		this.writer.Write('[');
	}

	public override void WriteStartConstructor(string name)
	{
		base.InternalWriteStart(JsonToken.StartConstructor, ValueKind3.Constructor);
		this.writer.Write(StringTable.DecodeString(2109234581));
		this.writer.Write(name);
		this.writer.Write('(');
	}

	protected override void WriteEnd(JsonToken token)
	{
		if (token == JsonToken.EndObject)
		{
			this.writer.Write('}');
			return;
		}
		if (token == JsonToken.EndArray)
		{
			this.writer.Write(']');
			return;
		}
		// Any token other than the three end tokens throws a serialization error that names the
		// token.
		if (token != JsonToken.EndConstructor)
		{
			throw JsonSerializationError.Create(this, StringTable.DecodeString(2109234560) + token.ToString(), null);
		}
		this.writer.Write(')');
	}

	public override void WritePropertyName(string name)
	{
		this.InternalWritePropertyName(name);
		this.WriteEscapedString(name, this.quoteName);
		this.writer.Write(':');
	}

	public override void WritePropertyName(string name, bool escape)
	{
		this.InternalWritePropertyName(name);
		if (escape)
		{
			this.WriteEscapedString(name, this.quoteName);
		}
		else
		{
			// With escape false the name is written exactly as given, wrapped in the quote
			// character only when names are quoted.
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

	internal override void RefreshEscapeFlags()
	{
		this.UpdateCharEscapeFlags();
	}

	private void UpdateCharEscapeFlags()
	{
		this.charEscapeFlags = JsonTextWriter.GetCharEscapeFlags(this.GetStringEscapeHandling(), this.quoteChar);
	}

	protected override void WriteIndent()
	{
		// Indentation after the newline is written in runs of at most 12 characters. For example,
		// level 7 with indentation 2 needs 14 characters, written as the newline plus 12 and then
		// 2 more.
		int currentIndentCount = this.GetTop() * this.indentation;
		int newLineLength = this.SetIndentChars();
		this.writer.Write(this.indentChars, 0, newLineLength + Math.Min(currentIndentCount, 12));
		while ((currentIndentCount -= 12) > 0)
		{
			this.writer.Write(this.indentChars, newLineLength, Math.Min(currentIndentCount, 12));
		}
	}

	private int SetIndentChars()
	{
		string newLine = this.writer.NewLine;
		int length = newLine.Length;
		// The cached array is the newline followed by 12 indent characters, and it is reused only
		// while its prefix still matches the writer's current NewLine.
		bool match = this.indentChars != null && this.indentChars.Length == 12 + length;
		if (match)
		{
			for (int i = 0; i != length; i++)
			{
				if (newLine[i] != this.indentChars[i])
				{
					match = false;
					break;
				}
			}
		}
		if (!match)
		{
			this.indentChars = (newLine + new string(this.indentChar, 12)).ToCharArray();
		}
		return length;
	}

	protected override void WriteValueDelimiter()
	{
		this.writer.Write(',');
	}

	protected override void WriteIndentSpace()
	{
		this.writer.Write(' ');
	}

	/// <summary>
	/// The token argument is not used, and the text is written unchanged.
	/// </summary>
	private void WriteValueInternal(string value, JsonToken token)
	{
		this.writer.Write(value);
	}

	public override void WriteValue(object value)
	{
		base.WriteValue(value);
	}

	public override void WriteNull()
	{
		base.InternalWriteValue(JsonToken.Null);
		this.WriteValueInternal(ObjectFormatter.NullLiteral, JsonToken.Null);
	}

	public override void WriteUndefined()
	{
		base.InternalWriteValue(JsonToken.Undefined);
		// The undefined literal is written without quotes, just like null.
		this.WriteValueInternal(ObjectFormatter.ReservedLiteralU, JsonToken.Undefined);
	}

	public override void WriteRawValue(string json)
	{
		// The raw JSON is recorded with the base and then written unchanged, without escaping.
		base.InternalWriteRawValue();
		this.writer.Write(json);
	}

	public override void WriteStringValue(string value)
	{
		base.InternalWriteValue(JsonToken.String);
		if (value == null)
		{
			// A null string becomes the null literal, although the base has already recorded a
			// String token.
			this.WriteValueInternal(ObjectFormatter.NullLiteral, JsonToken.Null);
			return;
		}
		this.WriteEscapedString(value, true);
	}

	private void WriteEscapedString(string value, bool quote)
	{
		this.EnsureWriteBuffer();
		// The buffer is passed by reference so the escaping routine can replace it, and any
		// replacement is the buffer that gets returned on close.
		JsonTextWriter.WriteEscapedJavaScriptString(this.writer, value, this.quoteChar, quote, this.charEscapeFlags, this.GetStringEscapeHandling(), this.arrayPool, ref this.writeBuffer);
	}

	public override void WriteValue(int value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		this.WriteIntegerValue(value);
	}

	[CLSCompliant(false)]
	public override void WriteValue(uint value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		// A uint widens to long and takes the 64-bit path.
		this.WriteIntegerValue((long)value);
	}

	public override void WriteValue(long value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		this.WriteIntegerValue(value);
	}

	[CLSCompliant(false)]
	public override void WriteValue(ulong value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		// A ulong is never negative, so the sign flag is false.
		this.WriteIntegerValue(value, false);
	}

	public override void WriteValue(float value)
	{
		base.InternalWriteValue(JsonToken.Float);
		this.WriteValueInternal(ObjectFormatter.FormatSingle(value, this.GetFloatFormatHandling(), this.GetQuoteChar(), false), JsonToken.Float);
	}

	public override void WriteValue(float? value)
	{
		// A null nullable goes through WriteNull, so a Null token is recorded instead of a Float
		// token.
		if (value == null)
		{
			this.WriteNull();
			return;
		}
		base.InternalWriteValue(JsonToken.Float);
		this.WriteValueInternal(ObjectFormatter.FormatSingle(value.GetValueOrDefault(), this.GetFloatFormatHandling(), this.GetQuoteChar(), true), JsonToken.Float);
	}

	public override void WriteValue(double value)
	{
		base.InternalWriteValue(JsonToken.Float);
		this.WriteValueInternal(ObjectFormatter.FormatDouble(value, this.GetFloatFormatHandling(), this.GetQuoteChar(), false), JsonToken.Float);
	}

	public override void WriteValue(double? value)
	{
		if (value == null)
		{
			this.WriteNull();
			return;
		}
		base.InternalWriteValue(JsonToken.Float);
		this.WriteValueInternal(ObjectFormatter.FormatDouble(value.GetValueOrDefault(), this.GetFloatFormatHandling(), this.GetQuoteChar(), true), JsonToken.Float);
	}

	public override void WriteValue(bool value)
	{
		base.InternalWriteValue(JsonToken.Boolean);
		this.WriteValueInternal(ObjectFormatter.ToJson(value), JsonToken.Boolean);
	}

	public override void WriteValue(short value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		this.WriteIntegerValue((int)value);
	}

	[CLSCompliant(false)]
	public override void WriteValue(ushort value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		this.WriteIntegerValue((int)value);
	}

	public override void WriteValue(char value)
	{
		base.InternalWriteValue(JsonToken.String);
		this.WriteValueInternal(ObjectFormatter.ToJson(value), JsonToken.String);
	}

	public override void WriteValue(byte value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		this.WriteIntegerValue((int)value);
	}

	[CLSCompliant(false)]
	public override void WriteValue(sbyte value)
	{
		base.InternalWriteValue(JsonToken.Integer);
		this.WriteIntegerValue((int)value);
	}

	public override void WriteValue(decimal value)
	{
		base.InternalWriteValue(JsonToken.Float);
		this.WriteValueInternal(ObjectFormatter.ToJson(value), JsonToken.Float);
	}

	public override void WriteValue(DateTime value)
	{
		base.InternalWriteValue(JsonToken.Date);
		// The date is normalized according to the zone-handling setting before either format path
		// runs.
		value = DateFormatter.NormalizeToKind(value, this.GetDateTimeZoneHandling());
		if (KeyComparisons.IsNullOrEmpty(this.DateFormatString))
		{
			// Without a custom format the date is built in the shared buffer between quote
			// characters. A custom format goes through ToString with the writer's culture, and
			// that text is written without escaping.
			int length = this.WriteValueToBuffer(value);
			this.writer.Write(this.writeBuffer, 0, length);
			return;
		}
		this.writer.Write(this.quoteChar);
		this.writer.Write(value.ToString(this.DateFormatString, this.GetCulture()));
		this.writer.Write(this.quoteChar);
	}

	private int WriteValueToBuffer(DateTime value)
	{
		this.EnsureWriteBuffer();
		int position = 0;
		this.writeBuffer[position++] = this.quoteChar;
		// FormatDateTime returns the next free position, which is where the closing quote goes.
		position = DateFormatter.FormatDateTime(this.writeBuffer, position, value, null, value.Kind, this.GetDateFormatHandling());
		this.writeBuffer[position++] = this.quoteChar;
		return position;
	}

	public override void WriteValue(byte[] value)
	{
		if (value == null)
		{
			this.WriteNull();
			return;
		}
		base.InternalWriteValue(JsonToken.Bytes);
		this.writer.Write(this.quoteChar);
		// FlushBuffer writes any bytes still held by the encoder before the closing quote.
		this.Base64Encoder.WriteBytes(value, 0, value.Length);
		this.Base64Encoder.FlushBuffer();
		this.writer.Write(this.quoteChar);
	}

	public override void WriteValue(Guid value)
	{
		base.InternalWriteValue(JsonToken.String);
		// The Guid text is formatted with the invariant culture and written between quotes without
		// escaping.
		string text = value.ToString(StringTable.DecodeString(2109498448), CultureInfo.InvariantCulture);
		this.writer.Write(this.quoteChar);
		this.writer.Write(text);
		this.writer.Write(this.quoteChar);
	}

	public override void WriteValue(TimeSpan value)
	{
		base.InternalWriteValue(JsonToken.String);
		string text = value.ToString();
		this.writer.Write(this.quoteChar);
		this.writer.Write(text);
		this.writer.Write(this.quoteChar);
	}

	public override void WriteValue(Uri value)
	{
		if (value == null)
		{
			this.WriteNull();
			return;
		}
		base.InternalWriteValue(JsonToken.String);
		this.WriteEscapedString(value.OriginalString, true);
	}

	public override void WriteComment(string text)
	{
		this.InternalWriteComment();
		// The comment text is written between two fixed markers without escaping.
		this.writer.Write(StringTable.DecodeString(2109234622));
		this.writer.Write(text);
		this.writer.Write(StringTable.DecodeString(2109234599));
	}

	public override void WriteRaw(string ws)
	{
		// The whitespace is reported to the base before it is written unchanged.
		this.InternalWriteWhitespace(ws);
		this.writer.Write(ws);
	}

	private void EnsureWriteBuffer()
	{
		if (this.writeBuffer == null)
		{
			// 35 chars cover the longest integer written here, which is the 20 digits of
			// ulong.MaxValue plus a sign.
			this.writeBuffer = BufferPoolExtensions.RentBuffer(this.arrayPool, 35);
		}
	}

	private void WriteIntegerValue(long value)
	{
		// Single digits 0 through 9 skip the buffer and are written as one char.
		if (value >= 0L && value <= 9L)
		{
			this.writer.Write((char)(48L + value));
			return;
		}
		bool negative = value < 0L;
		// The sign is split off, and the magnitude goes through the unsigned path.
		this.WriteIntegerValue((ulong)(negative ? (-value) : value), negative);
	}

	private void WriteIntegerValue(ulong value, bool negative)
	{
		if (!negative && value <= 9UL)
		{
			this.writer.Write((char)(48UL + value));
			return;
		}
		int length = this.WriteNumberToBuffer(value, negative);
		this.writer.Write(this.writeBuffer, 0, length);
	}

	private int WriteNumberToBuffer(ulong value, bool negative)
	{
		// Values that fit in 32 bits use the cheaper uint overload.
		if (value <= 4294967295UL)
		{
			return this.WriteNumberToBuffer((uint)value, negative);
		}
		this.EnsureWriteBuffer();
		// Digits are filled from the right end back towards the sign. For example, -305 gives
		// length 4, with '-' at index 0 and then '5', '0', '3' at indexes 3, 2 and 1.
		int totalLength = DoubleComparer.GetDigitCount(value);
		if (negative)
		{
			totalLength++;
			this.writeBuffer[0] = '-';
		}
		int index = totalLength;
		do
		{
			ulong quotient = value / 10UL;
			ulong digit = value - quotient * 10UL;
			this.writeBuffer[--index] = (char)(48UL + digit);
			value = quotient;
		}
		while (value != 0UL);
		return totalLength;
	}

	private void WriteIntegerValue(int value)
	{
		if (value >= 0 && value <= 9)
		{
			this.writer.Write((char)(48 + value));
			return;
		}
		bool negative = value < 0;
		this.WriteIntegerValue((uint)(negative ? (-value) : value), negative);
	}

	private void WriteIntegerValue(uint value, bool negative)
	{
		if (!negative && value <= 9U)
		{
			this.writer.Write((char)(48U + value));
			return;
		}
		int length = this.WriteNumberToBuffer(value, negative);
		this.writer.Write(this.writeBuffer, 0, length);
	}

	private int WriteNumberToBuffer(uint value, bool negative)
	{
		this.EnsureWriteBuffer();
		// Uses the same right-to-left digit fill as the ulong overload, in 32-bit arithmetic.
		int totalLength = DoubleComparer.GetDigitCount((ulong)value);
		if (negative)
		{
			totalLength++;
			this.writeBuffer[0] = '-';
		}
		int index = totalLength;
		do
		{
			uint quotient = value / 10U;
			uint digit = value - quotient * 10U;
			this.writeBuffer[--index] = (char)(48U + digit);
			value = quotient;
		}
		while (value != 0U);
		return totalLength;
	}

	private readonly TextWriter writer;

	private Base64StreamWriter base64Encoder;

	private char indentChar;

	private int indentation;

	private char quoteChar;

	private bool quoteName;

	/// <summary>
	/// Per-character escape table derived from the escape handling and the quote character.
	/// </summary>
	private bool[] charEscapeFlags;

	/// <summary>
	/// Shared scratch buffer, rented from arrayPool on first need and returned in
	/// CloseBufferAndWriter.
	/// </summary>
	private char[] writeBuffer;

	private IArrayBuffer<char> arrayPool;

	/// <summary>
	/// Cache of the newline plus indent characters, built by SetIndentChars and cleared when the
	/// indent character changes.
	/// </summary>
	private char[] indentChars;
}
