/*
 * Optional pattern node that copies every byte it steps over into a buffer while counting
 * curly-brace nesting, so the closing prefix is recognised only at nesting depth zero. When the
 * base class finishes through the __ndc087bcf03aa5dd87caee977 override, the buffer becomes the
 * captured text. ResetState clears text, buffer and depth before the base reset.
 */
using System.Text;

internal sealed class BraceBlockScanner : PatternNode
{
    private string text;
    private StringBuilder buffer;
    private int depth;

    public BraceBlockScanner(PatternNode parent, byte[] data) : base(parent, data)
    {
        SetOptional(true);
        dkep = new byte[][]{Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923326331))};
        prefixes = new byte[][]{Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923316977))};
        buffer = new StringBuilder();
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
        buffer = new StringBuilder();
        depth = 0;
        base.ResetState();
    }

    protected override byte[] FindPrefix(int index, out int position)
    {
        position = -1;
        byte[] prefix = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923316977));
        // Depth stays above zero inside nested braces, so a prefix found there is treated as
        // content and does not end the block.
        if (ByteTextHelper.MatchesAt(dker, index, prefix) && depth == 0)
        {
            position = index;
            return prefix;
        }

        return null;
    }

    protected override void AdvanceIndex(int index)
    {
        if (dker[index] == (byte)'{')
        {
            depth++;
        }
        else if (dker[index] == (byte)'}')
        {
            depth--;
        }

        // Every byte, braces included, is appended before the base class advances.
        buffer.Append(Encoding.ASCII.GetString(new byte[] { dker[index] }));
        base.AdvanceIndex(index);
    }

    protected override void __ndc087bcf03aa5dd87caee977()
    {
        text = buffer.ToString();
        base.__ndc087bcf03aa5dd87caee977();
    }
}
