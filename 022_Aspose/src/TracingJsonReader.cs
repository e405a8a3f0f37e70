/*
 * Wraps another JsonReader and records what it reads. Each Read and ReadAs call is passed to the
 * inner reader first, and then the token that reader now sits on is copied into an indented JSON
 * writer backed by a StringWriter. GetText returns a fixed header line followed by every token
 * recorded so far. Properties and Skip forward directly to the inner reader without recording
 * anything. Line information comes from the inner reader when it implements ErrorContext.
 */
using System;
using System.Globalization;
using System.IO;

/// 
/// Represents a reader that forwards to another reader and records each token it reads.
/// 
internal sealed class TracingJsonReader : JsonReader, ErrorContext
{
    private readonly JsonReader _reader;
    private readonly JsonTextWriter2 _jsonWriter;
    private readonly StringWriter _writer;

    /// 
    /// Creates an instance of the class.
    /// 
    public TracingJsonReader(JsonReader reader)
    {
        this._reader = reader;
        // The invariant culture keeps recorded numbers formatted the same whatever the thread's
        // culture.
        this._writer = new StringWriter(CultureInfo.InvariantCulture);
        // The recorded text always starts with this fixed header line.
        this._writer.Write(StringTable.DecodeString(2109216628) + Environment.NewLine);
        this._jsonWriter = new JsonTextWriter2(_writer);
        this._jsonWriter.SetFormatting(ContainerKind.Indented);
    }

    /// 
    /// Gets the recorded text.
    /// 
    public string GetText() => _writer.ToString();

    public override bool Read()
    {
        // Reading before logging records the token just reached; if the inner read throws, nothing
        // is logged.
        var result = _reader.Read();
        WriteLogEntry();
        return result;
    }

    public override int? ReadAsInt32()
    {
        var result = _reader.ReadAsInt32();
        WriteLogEntry();
        return result;
    }

    public override string ReadAsString()
    {
        var result = _reader.ReadAsString();
        WriteLogEntry();
        return result;
    }

    public override byte[] ReadAsBytes()
    {
        var result = _reader.ReadAsBytes();
        WriteLogEntry();
        return result;
    }

    public override decimal? ReadAsDecimal()
    {
        var result = _reader.ReadAsDecimal();
        WriteLogEntry();
        return result;
    }

    public override double? ReadAsDouble()
    {
        var result = _reader.ReadAsDouble();
        WriteLogEntry();
        return result;
    }

    public override bool? ReadAsBoolean()
    {
        var result = _reader.ReadAsBoolean();
        WriteLogEntry();
        return result;
    }

    public override DateTime? ReadAsDateTime()
    {
        var result = _reader.ReadAsDateTime();
        WriteLogEntry();
        return result;
    }

    /// <summary>
    /// Copies the inner reader's current token into the log; it is public, so callers can also
    /// record a token by hand.
    /// </summary>
    public void WriteLogEntry()
    {
        _jsonWriter.WriteToken(_reader, false, false, true);
    }

    public override int Depth
    {
        get { return _reader.Depth; }
    }

    public override string Path
    {
        get { return _reader.Path; }
    }

    public override char QuoteChar
    {
        get { return _reader.QuoteChar; }
        // Setting QuoteChar changes the inner reader, because that is where all tokens are read.
        protected internal set { _reader.QuoteChar = value; }
    }

    public override Newtonsoft.Json.JsonToken TokenType
    {
        get { return _reader.TokenType; }
    }

    public override object Value
    {
        get { return _reader.Value; }
    }

    public override Type ValueType
    {
        get { return _reader.ValueType; }
    }

    public override void Skip()
    {
        // Skipped tokens are not logged, so they never appear in GetText.
        _reader.Skip();
    }

    bool ErrorContext.HasLineInfo()
    {
        // An inner reader without ErrorContext reports no line information, and its line number
        // and position read as 0.
        ErrorContext info = _reader as ErrorContext;
        return info != null && info.HasLineInfo();
    }

    int ErrorContext.LineNumber
    {
        get
        {
            ErrorContext info = _reader as ErrorContext;
            if (info == null)
            {
                return 0;
            }

            return info.LineNumber;
        }
    }

    int ErrorContext.LinePosition
    {
        get
        {
            ErrorContext info = _reader as ErrorContext;
            if (info == null)
            {
                return 0;
            }

            return info.LinePosition;
        }
    }
}
