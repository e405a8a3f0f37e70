/*
 * Collects the bytes that a pattern node advances over, decoding each one as ASCII. When a match
 * completes, the collected characters become the text. ResetState clears both the text and the
 * builder, so the next match starts empty.
 */
using System.Text;

/// <summary>
/// Pattern node that collects the matched bytes as ASCII text.
/// </summary>
internal sealed class AsciiStringReader2 : PatternNode
{
    private string text;
    private StringBuilder builder;

    public AsciiStringReader2(PatternNode parent, byte[] data) : base(parent, data)
    {
        // The suffix and prefix delimiters come from the string table and are encoded as ASCII
        // bytes.
        suffixes = new byte[][] { Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923309299)) };
        prefixes = new byte[][] { Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923334665)) };
        builder = new StringBuilder();
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public override void ResetState()
    {
        text = null;
        builder = new StringBuilder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        builder.Append(Encoding.ASCII.GetString(new byte[] { buffer[index] }));
        base.AdvanceIndex(index);
    }

    protected override void CompleteMatch()
    {
        text = builder.ToString();
        base.CompleteMatch();
    }
}
