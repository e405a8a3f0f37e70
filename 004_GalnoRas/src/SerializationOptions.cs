using System.Globalization;

/// <summary>
/// Serialization settings (dates, numbers and culture)
/// </summary>
internal class SerializationOptions
{
    /// <summary>
    /// Defaults to 0. Neither the field nor its setter applies a range check.
    /// </summary>
    internal int maxDepth;
    /// <summary>
    /// Null until SetConverter is called.
    /// </summary>
    private ConverterBase3 _converter;
    internal DateParseHandling dateParsing = DateParseHandling.Auto;
    internal DateFormatMode numberHandling = DateFormatMode.Iso;
    /// <summary>
    /// Defaults to the invariant culture rather than the current thread culture.
    /// </summary>
    internal CultureInfo culture = InvariantCultureHolder.Culture;
    internal bool assumeUtc = true;
    /// <summary>
    /// Quoted separators stay fixed under any culture. FFFFFFF drops trailing zero fractional
    /// digits, and K writes "Z" for UTC, an offset for local time and nothing for an unspecified
    /// kind.
    /// </summary>
    internal string dateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK";

    /// <summary>
    /// Default constructor
    /// </summary>
    public SerializationOptions()
    {
    }

    /// <summary>
    /// Converter
    /// </summary>
    public ConverterBase3 GetConverter()
    {
        return _converter;
    }
    /// <summary>
    /// Converter
    /// </summary>
    public void SetConverter(ConverterBase3 value)
    {
        // None of these setters validate their input, so null or negative values are stored as
        // given.
        _converter = value;
    }
    /// <summary>
    /// Date format
    /// </summary>
    public string GetDateFormat()
    {
        return dateFormat;
    }
    /// <summary>
    /// Date format
    /// </summary>
    public void SetDateFormat(string value)
    {
        dateFormat = value;
    }
    /// <summary>
    /// Maximum depth
    /// </summary>
    public int GetMaxDepth()
    {
        return maxDepth;
    }
    /// <summary>
    /// Maximum depth
    /// </summary>
    public void SetMaxDepth(int value)
    {
        maxDepth = value;
    }
    /// <summary>
    /// Date parsing
    /// </summary>
    public DateParseHandling GetDateParsing()
    {
        return dateParsing;
    }
    /// <summary>
    /// Date parsing
    /// </summary>
    public void SetDateParsing(DateParseHandling value)
    {
        dateParsing = value;
    }
    /// <summary>
    /// Number handling
    /// </summary>
    public DateFormatMode GetNumberHandling()
    {
        return numberHandling;
    }
    /// <summary>
    /// Number handling
    /// </summary>
    public void SetNumberHandling(DateFormatMode value)
    {
        numberHandling = value;
    }
    /// <summary>
    /// Date &amp; time culture
    /// </summary>
    public CultureInfo GetCulture()
    {
        return culture;
    }
    /// <summary>
    /// Date &amp; time culture
    /// </summary>
    public void SetCulture(CultureInfo info)
    {
        culture = info;
    }
    /// <summary>
    /// Assume UTC
    /// </summary>
    public bool GetAssumeUtc()
    {
        return assumeUtc;
    }
    /// <summary>
    /// Assume UTC
    /// </summary>
    public void SetAssumeUtc(bool value)
    {
        assumeUtc = value;
    }
}
