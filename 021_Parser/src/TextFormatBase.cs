/// <summary>
/// Abstract text-format contract in which subclasses supply the delimiter, quote, escape and
/// separator characters, the invalid and trim character sets, and the prefix, suffix and newline
/// strings. Subclasses also supply string operations to combine, quote, unquote, escape, encode,
/// normalize, strip and test text. The class holds no state of its own.
/// </summary>
internal abstract class TextFormatBase
{
    public abstract char GetDelimiter();
    public abstract char GetQuoteChar();
    public abstract char GetEscapeChar();
    public abstract char GetSeparatorChar();
    public abstract string Combine(string first, string second);
    public abstract string CombineAll(string[] parts);
    public abstract string ReplaceText(string text, string replacement);
    public abstract string Normalize(string text);
    public abstract string Quote(string text);
    public abstract string Unquote(string text);
    public abstract string Escape(string text);
    public abstract string Encode(string text);
    public abstract char[] GetInvalidChars();
    public abstract char[] GetTrimChars();
    public abstract string Strip(string text);
    public abstract string GetPrefix();
    public abstract string GetSuffix();
    public abstract string GetNewLine();
    public abstract bool IsQuoted(string text);
    public abstract bool IsBlank(string text);
}
