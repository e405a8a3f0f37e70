/*
 * Delegates each read to an inner JSON reader and, after the call, writes the token the inner
 * reader now sits on to an indented writer that collects text in a string buffer. Each read
 * returns exactly what the inner reader returned. Depth, token type, value, quote character and
 * path are forwarded, so callers see the inner reader's state while GetOutput returns the text
 * gathered so far. Flag queries are answered by the inner reader when it implements IFlagSet.
 */
using System;
using System.Globalization;
using System.IO;

/// <summary>
/// Wraps a JSON reader and records each token it reads.
/// </summary>
internal sealed class TracingJsonReader : JsonReader, IFlagSet
{
	private readonly JsonReader _innerReader;
	private readonly ObjectWriter _textWriter;
	private readonly StringWriter _stringWriter;

	public TracingJsonReader(JsonReader innerReader)
	{
		_innerReader = innerReader;
		_stringWriter = new StringWriter(CultureInfo.InvariantCulture);
		// The header line goes into the buffer before the token writer wraps it, so it always
		// comes before the logged tokens.
		_stringWriter.Write(StringTable.GetString(1523574670) + Environment.NewLine);
		_textWriter = new ObjectWriter(_stringWriter);
		_textWriter.SetFormatting(DateFormat.Indented);
	}

	public string GetOutput()
	{
		return _stringWriter.ToString();
	}

	public override bool Read()
	{
		// Logging happens after the inner read, so the trace records the token the read moved to
		// rather than the previous one.
		var result = _innerReader.Read();

		LogCurrentToken();

		return result;
	}

	public override int? ReadAsInt32()
	{
		var index = _innerReader.ReadAsInt32();

		LogCurrentToken();

		return index;
	}

	public override string ReadAsString()
	{
		var text = _innerReader.ReadAsString();

		LogCurrentToken();

		return text;
	}

	public override byte[] ReadAsBytes()
	{
		var byteArray = _innerReader.ReadAsBytes();

		LogCurrentToken();

		return byteArray; 
	}

	public override Decimal? ReadAsDecimal()
	{
		decimal? decimalValue = _innerReader.ReadAsDecimal();

		LogCurrentToken();

		return decimalValue;
	}	

	public override Double? ReadAsDouble()
	{
		double? doubleValue = _innerReader.ReadAsDouble();

		LogCurrentToken();

		return doubleValue;		
	}

	public override Boolean? ReadAsBoolean()
	{
		bool? booleanValue = _innerReader.ReadAsBoolean();

		LogCurrentToken();

		return booleanValue;		
	}
	
	public override DateTime? ReadAsDateTime()
	{
		DateTime? time = _innerReader.ReadAsDateTime();

		LogCurrentToken();

		return time;
	}

	public void LogCurrentToken()
	{
		_textWriter.WriteToken(_innerReader, false, false, true);
	}

	#region reader proxies

	public override int GetDepth()
	{
		return _innerReader.GetDepth();
	}

	/// <summary>
	/// Reads CurrentPath on the inner reader rather than calling its GetPath.
	/// </summary>
	public override string GetPath()
	{
		return _innerReader.CurrentPath;
	}

	public override char GetQuoteChar()
	{
		return _innerReader.GetQuoteChar();
	}

	protected internal override void SetQuoteChar(char kind)
	{
		_innerReader.SetQuoteChar(kind);
	}

	public override Newtonsoft.Json.JsonToken GetTokenType()
	{
		return _innerReader.GetTokenType();
	}

	public override object Value 
	{ 
		get { return _innerReader.GetValue(); } 
	}

	public override Type ValueType
	{
		get { return _innerReader.GetValueType(); }
	}

	public override void Close()
	{
		_innerReader.Close();
	}
	#endregion

	bool IFlagSet.IsSet()
	{
		IFlagSet flags = _innerReader as IFlagSet;
		// When the inner reader does not implement IFlagSet, the flag reads as unset, and GetValue
		// and GetMask return 0.
		return flags != null && flags.IsSet();
	}

	int IFlagSet.GetValue()
	{
		IFlagSet flags = _innerReader as IFlagSet;
		if (flags == null)
		{
			return 0;
		}

		return flags.GetValue();
	}

	int IFlagSet.GetMask()
	{
		IFlagSet flags = _innerReader as IFlagSet;
		if (flags == null)
		{
			return 0;
		}

		return flags.GetMask();
	}
}
