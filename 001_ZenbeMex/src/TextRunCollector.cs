/// <summary>
/// Accumulates text for one story owner together with marker positions, codes and several side
/// tables that callers fill through the getters. AddMarker records the current text length in
/// positions and the code in codes, so each marker points at the offset where the next text starts.
/// WriteText emits each char as two bytes, low byte first, and returns the number of chars rather
/// than bytes. IncrementDepth and DecrementDepth adjust the depth counter by one.
/// </summary>
internal sealed class TextRunCollector
{
    private readonly StoryKind owner;

    private int depth;

    private readonly ZeroPrefixedList positions = new ZeroPrefixedList();

    private readonly BgmCollection attributes = new BgmCollection();

    private readonly BaseOptions codes = new BaseOptions(2);

    private readonly bar properties = new bar();

    private readonly EditableRangeTable links = new EditableRangeTable();

    private readonly XmlPartMap marks = new XmlPartMap();

    private readonly txz spans = new txz();

    private readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

    internal TextRunCollector(StoryKind storyOwner)
    {
        owner = storyOwner;
    }

    internal void IncrementDepth()
    {
        depth++;
    }

    internal void DecrementDepth()
    {
        depth--;
    }

    internal void AddMarker(int code)
    {
        // Example: after 12 characters, AddMarker(3) stores position 12 and code 3.
        positions.enol(text.Length);
        codes.enol(code);
    }

    internal int WriteText(System.IO.BinaryWriter writer)
    {
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // Example: 'A' (0x0041) writes 0x41 then 0x00, so a 5-char text writes 10 bytes and
            // returns 5.
            writer.Write((byte)c);
            writer.Write((byte)(c >> 8));
        }
        return text.Length;
    }

    internal StoryKind GetOwner()
    {
        return owner;
    }

    internal ZeroPrefixedList GetPositions()
    {
        return positions;
    }

    internal BgmCollection GetAttributes()
    {
        return attributes;
    }

    internal BaseOptions GetCodes()
    {
        return codes;
    }

    internal bar GetProperties()
    {
        return properties;
    }

    internal EditableRangeTable GetLinks()
    {
        return links;
    }

    internal XmlPartMap GetMarks()
    {
        return marks;
    }

    internal txz GetSpans()
    {
        return spans;
    }

    internal System.Text.StringBuilder GetText()
    {
        return text;
    }

    internal int GetTextLength()
    {
        return text.Length;
    }

    internal int GetDepth()
    {
        return depth;
    }
}
