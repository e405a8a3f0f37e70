/// <summary>
/// Recognizes ATX headings: one to six '#' markers with an indent of at most 3, followed by
/// whitespace or nothing. It queues the content as a pending line and uses the marker count as the
/// level. EncodingBase copies the value stored at a position in a ChangeList into a target list and
/// skips null entries.
/// </summary>
internal sealed class HeadingCopyNode : BlockParserBase
{
    public HeadingCopyNode() { }

    internal override bool TryMatch(string line, int position)
    {
        if (!ParseLine(line, position))
            return false;

        if (GetIndent() > 3)
            return false;

        if (GetMarker().Length < 1 || GetMarker().Length > 6)
            return false;

        // "#Title" is rejected, because content right after the markers must start with
        // whitespace.
        if (GetContent().Length > 0 && !StringHelper.IsWhitespace(GetContent()[0]))
            return false;

        this.GetPendingLines().Add(GetContent());
        SetLevel(GetMarker().Length);
        return true;
    }

    protected override bool IsMarkerChar(char c)
    {
        return c == '#';
    }

    internal override BlockType GetKind2()
    {
        return BlockType.AtxHeading;
    }
}

internal abstract class EncodingBase : StyleFilter
{
    private readonly ChangeList _values;

    protected EncodingBase(ChangeList values) { _values = values; }

    internal override void WriteAt(int position, IntList target)
    {
        int value = _values[position];
        if (ChangeList.IsNullValue(value) == false)
            target.Add(value);
    }
}
