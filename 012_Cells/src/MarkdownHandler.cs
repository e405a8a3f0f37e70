/*
 * Holds the Markdown-specific save settings: encoding, newline style, a flag and a default title.
 * CopyFrom and FromSource move these settings between option objects. Encoding stays
 * Encoding.Default until SetEncoding is called, which also clears useDefaultEncoding. After that,
 * FromSource no longer replaces the encoding with the culture's.
 */
using System.Text;

internal sealed class MarkdownHandler : SaveOptions
{
    internal bool optionFlag;

    internal Encoding encoding = Encoding.Default;

    /// <summary>
    /// Stays true until SetEncoding runs; FromSource checks it to decide whether the culture may
    /// supply the encoding.
    /// </summary>
    internal bool useDefaultEncoding = true;

    internal DisplayMode newlineStyle = DisplayMode.abet;

    internal string defaultTitle = StringPool.Lookup(-187751704);

    public MarkdownHandler()
    {
        barr = DocumentFormat.Markdown;
    }

    internal override SaveOptions Clone()
    {
        return new MarkdownHandler();
    }

    /// <summary>
    /// Base settings are always copied. The Markdown fields are copied only when the source is also
    /// a MarkdownHandler, so another option type leaves them as they were.
    /// </summary>
    internal override void CopyFrom(SaveOptions source)
    {
        base.CopyFrom(source);
        if (source is MarkdownHandler other)
        {
            useDefaultEncoding = other.useDefaultEncoding;
            encoding = other.encoding;
            optionFlag = other.optionFlag;
            newlineStyle = other.newlineStyle;
            defaultTitle = other.defaultTitle;
        }
    }

    /// <summary>
    /// A MarkdownHandler source is reused as is, not copied, so the encoding change below also
    /// alters the caller's object. Because SetEncoding clears useDefaultEncoding, later calls keep
    /// that encoding.
    /// </summary>
    internal static MarkdownHandler FromSource(CultureData culture, SaveOptions source)
    {
        MarkdownHandler handler = null;
        handler = ((!(source is MarkdownHandler)) ? new MarkdownHandler() : (MarkdownHandler)source);
        if (handler.useDefaultEncoding && !culture.bslk)
        {
            handler.SetEncoding(culture.bsnv());
        }
        return handler;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding(Encoding value)
    {
        encoding = value;
        useDefaultEncoding = false;
    }

    public DisplayMode GetNewlineStyle()
    {
        return newlineStyle;
    }

    public void SetNewlineStyle(DisplayMode value)
    {
        newlineStyle = value;
    }

    /// <summary>
    /// Reads and writes the base class's basb field directly.
    /// </summary>
    public IFlagSource GetOptions()
    {
        return basb;
    }

    public void SetOptions(IFlagSource value)
    {
        basb = value;
    }

    public string GetDefaultTitle()
    {
        return defaultTitle;
    }

    public void SetDefaultTitle(string value)
    {
        defaultTitle = value;
    }
}
