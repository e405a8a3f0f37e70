/*
 * Holds the settings for writing delimited text: the separator, encoding, quoting, line ending,
 * header-row and blank-line flags, WriteHeader/WriteFooter and an empty-value setting. These sit
 * on top of the shared SaveOptions state (barr, basb). CreateOptions either reuses a CsvOptions it
 * is given or builds one for the format and copies the shared settings into it. It then swaps in
 * the culture's encoding if none was set explicitly. CopyFrom carries most fields between
 * instances, and Clone adds the four that CopyFrom leaves out.
 */
using System;
using System.Linq;
using System.Text;

internal sealed class CsvOptions : SaveOptions
{
    /// <summary>
    /// Kept as a string so a multi-character separator can be stored, but GetDelimiter only exposes
    /// its first character.
    /// </summary>
    private string delimiter;

    /// <summary>
    /// Starts as Encoding.Default with isDefaultEncoding true. SetEncoding clears the flag, and
    /// that is what stops CreateOptions from replacing the encoding with the culture's.
    /// </summary>
    private System.Text.Encoding encoding = System.Text.Encoding.Default;

    internal bool isDefaultEncoding = true;

    private QuoteMode quoteType;

    private DisplayMode lineEnding = DisplayMode.bizh;

    private bool hasHeaderRow = true;

    private bool skipBlankLines = false;

    internal char QuoteChar = '"';

    private bool escapeQuotes = false;

    internal bool WriteHeader = false;

    internal bool WriteFooter = false;

    private CellRange6 emptyValue = CellRange6.bhlv;

    public CsvOptions()
    {
        barr = DocumentFormat.Csv;
        // The parameterless constructor always targets Csv and its pooled separator.
        delimiter = StringPool.Lookup(-187725979);
    }

    public CsvOptions(DocumentFormat format)
    {
        // Any format other than Garvira falls back to comma-separated settings.
        if (format == DocumentFormat.Garvira)
        {
            barr = DocumentFormat.Garvira;
            delimiter = StringPool.Lookup(-187870233);
        }
        else
        {
            barr = DocumentFormat.Csv;
            delimiter = StringPool.Lookup(-187725979);
        }
    }

    internal static CsvOptions CreateOptions(CultureData culture, DocumentFormat format, SaveOptions source)
    {
        CsvOptions options = null;
        // When source is already a CsvOptions, the same instance is returned. The encoding change
        // below is then made on the caller's object, not on a copy.
        if (source is CsvOptions)
        {
            options = (CsvOptions)source;
        }
        else
        {
            options = new CsvOptions(format);
            options.CopyFrom(source);
        }

        // An encoding is replaced only if it was never set explicitly and culture.bslk is false.
        // SetEncoding then clears isDefaultEncoding, so a second call on the same options leaves
        // the encoding as it is.
        if (options.isDefaultEncoding && !culture.bslk)
        {
            options.SetEncoding(culture.bsnv());
        }

        return options;
    }

    internal override SaveOptions Clone()
    {
        // Returns a copy of this instance's settings.
        CsvOptions copy = new CsvOptions(barr);
        copy.CopyFrom(this);
        // CopyFrom does not carry these four fields, so Clone sets them itself. A plain CopyFrom
        // between instances leaves them at the target's defaults or earlier values.
        copy.skipBlankLines = skipBlankLines;
        copy.emptyValue = emptyValue;
        copy.WriteHeader = WriteHeader;
        copy.WriteFooter = WriteFooter;
        return copy;
    }

    internal override void CopyFrom(SaveOptions source)
    {
        base.CopyFrom(source);
        // Only a CsvOptions source supplies the CSV-specific fields. Any other SaveOptions
        // contributes just the base settings, and the constructor defaults stay in place here.
        if (source is CsvOptions)
        {
            CsvOptions other = (CsvOptions)source;
            isDefaultEncoding = other.isDefaultEncoding;
            encoding = other.encoding;
            lineEnding = other.lineEnding;
            escapeQuotes = other.escapeQuotes;
            quoteType = other.quoteType;
            QuoteChar = other.QuoteChar;
            hasHeaderRow = other.hasHeaderRow;
            delimiter = other.delimiter;
        }
    }

    /// <summary>
    /// Gets the separator character.
    /// </summary>
    public char GetDelimiter()
    {
        // Falls back to a comma for a null or empty delimiter and otherwise returns the first
        // character; for example, ";|" gives ';'.
        return delimiter == null || delimiter.Length < 1 ? ',' : delimiter[0];
    }

    /// <summary>
    /// Sets the separator character.
    /// </summary>
    public void SetDelimiter(char value)
    {
        delimiter = value.ToString() ?? string.Empty;
    }

    public string GetDelimiterText()
    {
        return delimiter;
    }

    public void SetDelimiterText(string value)
    {
        delimiter = value;
    }

    internal bool IsSingleCharDelimiter()
    {
        // True only for exactly one character; null, empty and longer texts all give false.
        return delimiter != null && delimiter.Length == 1;
    }

    /// <summary>
    /// Gets the encoding.
    /// </summary>
    public System.Text.Encoding GetEncoding()
    {
        return encoding;
    }

    /// <summary>
    /// Sets the encoding.
    /// </summary>
    public void SetEncoding(System.Text.Encoding value)
    {
        encoding = value;
        isDefaultEncoding = false;
    }

    [System.Obsolete("Use QuoteType property instead.")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    [InternalUse]
    public bool QuoteAll
    {
        get
        {
            // Reads true only for bhch, so every other quote mode reads as false. Writing false
            // always stores bhcg, whatever the mode was before.
            return quoteType == QuoteMode.bhch;
        }

        set
        {
            quoteType = value ? QuoteMode.bhch : QuoteMode.bhcg;
        }
    }

    public QuoteMode GetQuoteType()
    {
        return quoteType;
    }

    public void SetQuoteType(QuoteMode value)
    {
        quoteType = value;
    }

    public DisplayMode GetLineEnding()
    {
        return lineEnding;
    }

    public void SetLineEnding(DisplayMode value)
    {
        lineEnding = value;
    }

    public IFlagSource GetFormatProvider()
    {
        return basb;
    }

    public void SetFormatProvider(IFlagSource value)
    {
        basb = value;
    }

    public bool GetHasHeaderRow()
    {
        return hasHeaderRow;
    }

    public void SetHasHeaderRow(bool value)
    {
        hasHeaderRow = value;
    }

    public bool GetSkipBlankLines()
    {
        return skipBlankLines;
    }

    public void SetSkipBlankLines(bool value)
    {
        skipBlankLines = value;
    }

    public bool GetEscapeQuotes()
    {
        return escapeQuotes;
    }

    public void SetEscapeQuotes(bool value)
    {
        escapeQuotes = value;
    }

    public CellRange6 GetEmptyValue()
    {
        return emptyValue;
    }

    public void SetEmptyValue(CellRange6 value)
    {
        emptyValue = value;
    }

    public bool GetWriteHeader()
    {
        return WriteHeader;
    }

    public void SetWriteHeader(bool value)
    {
        WriteHeader = value;
    }

    public bool GetWriteFooter()
    {
        return WriteFooter;
    }

    public void SetWriteFooter(bool value)
    {
        WriteFooter = value;
    }
}
