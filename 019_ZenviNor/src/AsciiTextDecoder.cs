/*
 * Collects the text that follows one of five ASCII prefixes, using PatternNode's matching. Suffix
 * matching always succeeds without consuming anything, so a match needs no terminator. Each byte
 * the base class advances over is appended to a builder unless it is a space. Complete turns the
 * builder into the text and disables the node, and ResetState clears both so the node can match
 * again.
 */
using System.Text;

internal sealed class AsciiTextDecoder : PatternNode
{
    private string text;
    private StringBuilder builder;

    public AsciiTextDecoder(PatternNode parent, byte[] data)
        : base(parent, data)
    {
        // There are no suffixes, because TryMatchSuffix below accepts any position instead.
        suffixes = new byte[0][];
        prefixes = new[]
                   {
                       Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923334665)),
                       Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923326331)),
                       Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923276259)),
                       Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462)),
                       Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412))
                   };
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

    protected override bool TryMatchSuffix(int index, out byte[] suffix, out int nextIndex)
    {
        suffix = new byte[0];
        nextIndex = index;
        return true;
    }

    protected override byte[] FindPrefix(int index, out int matchIndex)
    {
        byte[] match = base.FindPrefix(index, out matchIndex);
        if (match != null)
        {
            // The base match position is kept only when the matched byte is the first byte of
            // prefix 0, 3 or 4. For a match that starts with any other byte, matchIndex becomes
            // index - 1.
            if (buffer[matchIndex] != Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923334665))[0]
                && buffer[matchIndex] != Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462))[0]
                && buffer[matchIndex] != Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412))[0])
            {
                matchIndex = index - 1;
            }
        }

        return match;
    }

    protected override void AdvanceIndex(int index)
    {
        // Byte 32, a space, is skipped, so the bytes 'A', ' ', 'B' collect as "AB".
        if (buffer[index] != 32)
        {
            builder.Append(Encoding.ASCII.GetString(new[] { buffer[index] }));
        }

        base.AdvanceIndex(index);
    }

    protected override void Complete()
    {
        text = builder.ToString();
        // Disabling happens before the base Complete runs, so the node stays off until something
        // enables it again.
        SetEnabled(false);
        base.Complete();
    }
}
