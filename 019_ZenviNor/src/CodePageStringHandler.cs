/*
 * Writes one string and then a flagged short into the given buffer when closed. The string is
 * encoded with the code page taken from the dimension data's style when the handler is built.
 */
using ZenviNor;

internal class CodePageStringHandler : CadObjectWriter
{
    private readonly string text;
    private readonly short value;
    private readonly CodePages codePage;

    public CodePageStringHandler(BitWriter5 buffer, string text, short value, DimensionData data) : base(data)
    {
        SetBuffer(buffer);
        this.text = text;
        this.value = value;
        this.codePage = data.GetStyle().ddsi();
    }

    public override void Close()
    {
        this.WriteText(this.text);
        this.WriteShortFlagged(this.value);
    }

    protected virtual void WriteText(string s)
    {
        CodePages s39 = codePage;
        // A null string is written as an empty string rather than skipped.
        if (s == null)
        {
            s = string.Empty;
        }
        this.WriteTextRaw(s39, s, true);
    }
}
