/*
 * Collects the ASCII text of a block until its end marker appears outside any nested braces.
 * AppendChar tracks the brace depth and copies each byte into a builder. FindBracedBlock reports
 * the first end marker only at depth zero. FinishText publishes the builder's text, and ResetState
 * clears all three fields before the base state is reset.
 */
using System;
using System.Text;

internal sealed class BracedTextReader : FilterNode
{
    private string text;
    private StringBuilder builder;
    private int depth;

    public BracedTextReader(FilterNode parent, byte[] data)
        : base(parent, data)
    {
        SetActive(true);
        StartMarkers = new byte[][] {
        Encoding.ASCII.GetBytes(StringTable.DecodeString(2109505159)) };
        EndMarkers = new byte[][] {
        Encoding.ASCII.GetBytes(StringTable.DecodeString(2109505167)) };
        builder = new StringBuilder();
    }

    public string Text()
    {
        return text;
    }

    public void Text(string value)
    {
        text = value;
    }

    public override void ResetState()
    {
        text = null;
        builder = new StringBuilder();
        depth = 0;
        base.ResetState();
    }

    protected override byte[] FindBracedBlock(int index, out int position)
    {
        position = -1;
        byte[] marker = GetEndMarkers()[0];
        // A match at nonzero depth is ignored, so an end marker inside nested braces does not
        // close the block and null is returned with position -1.
        if (ByteTextHelper.MatchesAt(Buffer, index, marker) && depth == 0)
        {
            position = index;
            return marker;
        }
        return null;
    }

    protected override void AppendChar(int index)
    {
        // 123 and 125 are ASCII '{' and '}'; depth counts the open braces minus the closed braces
        // seen so far.
        if (Buffer[index] == 123)
            depth++;
        else if (Buffer[index] == 125)
            depth--;
        // Each byte is decoded on its own, so a byte above 127 becomes '?' under ASCII decoding.
        builder.Append(Encoding.ASCII.GetString(new byte[] { Buffer[index] }));
        base.AppendChar(index);
    }

    protected override void FinishText()
    {
        text = builder.ToString();
        base.FinishText();
    }
}
