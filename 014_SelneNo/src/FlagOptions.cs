/// <summary>
/// Encoding options whose ApplyEncoding turns a value into kebab case through
/// StringHelper.ToKebabCase; the constructors only pass their flags to the base setters for
/// escaping names, quoting when needed and escaping values.
/// </summary>
internal sealed class FlagOptions : EncodingOptionsBase
{
    public FlagOptions(bool escapeNames, bool quoteWhenNeeded)
    {
        this.SetEscapeNames(escapeNames);
        this.SetQuoteWhenNeeded(quoteWhenNeeded);
    }
    public FlagOptions(bool escapeNames, bool quoteWhenNeeded, bool escapeValues) : this(escapeNames, quoteWhenNeeded)
    {
        this.SetEscapeValues(escapeValues);
    }
    public FlagOptions()
    {
    }
    [ByteValue(1)]
    protected override string ApplyEncoding(string value)
    {
        return StringHelper.ToKebabCase(value);
    }
}
