/*
 * Builds text as a singly linked chain of runs, each with a key and a format. Appending is allowed
 * only at the tail. Text that matches the tail's format and key is merged into it, and other text
 * starts a new run, so callers should keep appending to whichever run Append returns.
 */
using GalnoRas.Parser.Data;


internal sealed class TextRun
{
    private readonly FlagPair format;
    private readonly string key;
    private string text;
    private TextRun next;
    public TextRun(string text, string key, FlagPair format)
    {
        this.text = text;
        this.key = key;
        this.format = format;
    }
    public string GetText() { return text; }
    public string GetKey() { return key; }
    public bool HasKey() { return !string.IsNullOrEmpty(GetKey()); }
    public TextRun GetNext() { return next; }
    public bool IsLast() { return GetNext() == null; }
    public FlagPair GetFormat() { return format; }
    public TextRun Append(string text) { return Append(text, null, FlagPair.col); }
    public TextRun Append(string text, string key) { return Append(text, key, FlagPair.col); }
    public TextRun Append(string text, FlagPair format) { return Append(text, null, format); }
    public TextRun Append(string text, string key, FlagPair format)
    {
        // Appending to an inner run would break the chain, so only the tail accepts text.
        if (!IsLast()) throw new System.InvalidOperationException();
        // Keys compare by value, and two null keys match: Append("a") then Append("b") with
        // default format on a run with no key leaves one run ending in "ab".
        if (GetFormat() == format && GetKey() == key)
        {
            this.text += text;
            return this;
        }
        else next = new TextRun(text, key, format);
        return next;
    }
}
