/// <summary>
/// Encoding options that camel-case names; the constructors set name escaping, quoting and
/// optionally value escaping, while the parameterless one keeps the base defaults.
/// </summary>
internal sealed class TextPropertyBase : EncodingOptionsBase
{
    public TextPropertyBase(bool escapeNames, bool quoteWhenNeeded)
    {
        this.SetEscapeNames(escapeNames);
        this.SetQuoteWhenNeeded(quoteWhenNeeded);
    }

    public TextPropertyBase(bool escapeNames, bool quoteWhenNeeded, bool escapeValues)
        : this(escapeNames, quoteWhenNeeded)
    {
        this.SetEscapeValues(escapeValues);
    }

    public TextPropertyBase()
    {
    }

    [ByteValue(1)]
    protected override string ApplyEncoding(string name)
    {
        return StringHelper.ToCamelCase(name);
    }
}
