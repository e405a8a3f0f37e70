/*
 * A filter node that collects the bytes it passes, minus spaces, into text. Finish publishes that
 * text through GetParsedText and then deactivates the node. Its match table holds five ASCII
 * strings from the string table, and it has no key elements.
 */
using System.Text;

internal sealed class NamedTokenParser : FilterNode
{
    private string parsedText;
    private StringBuilder buffer;

    public NamedTokenParser(FilterNode next, byte[] data)
                  : base(next, data)
    {
        this.keyElements = new byte[0][];
        this.map = new byte[][]
             {
                  Encoding.ASCII.GetBytes(StringTable.DecodeString(2109491798)),
                  Encoding.ASCII.GetBytes(StringTable.DecodeString(2109505159)),
                  Encoding.ASCII.GetBytes(StringTable.DecodeString(2109493034)),
                  Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502555)),
                  Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502531))
             };
        // Initialize replaces this buffer and clears the text, so a reused parser starts empty.
        this.buffer = new StringBuilder();
    }

    public string GetParsedText()
    {
        return parsedText;
    }

    public void SetParsedText(string value)
    {
        parsedText = value;
    }

    public override void Initialize()
    {
        parsedText = null;
        buffer = new StringBuilder();
        base.Initialize();
    }

    protected override bool Translate(int idx, out byte[] data, out int tmpIdx)
    {
        // Always succeeds, leaving the index unchanged and producing no bytes.
        tmpIdx = idx;
        data = new byte[0];
        return true;
    }

    protected override byte[] Map(int idx, out int newIdx)
    {
        byte[] translationCode = base.Map(idx, out newIdx);
        // A match is rewound to idx - 1 unless the byte at newIdx equals the first byte of the
        // first, fourth or fifth table entry.
        if (translationCode != null && content[newIdx] != Encoding.ASCII.GetBytes(StringTable.DecodeString(2109491798))[0] &&
            content[newIdx] != Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502555))[0]
            && content[newIdx] != Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502531))[0])
        {
            newIdx = (idx - 1);
        }

        return translationCode;
    }

    protected override void AppendNextByte(int idx)
    {
        // Byte 32, the ASCII space, is left out of the text but is still passed to the base.
        if (content[idx] != 32)
        {
            buffer.Append(Encoding.ASCII.GetString(new byte[] { content[idx] }));
        }

        base.AppendNextByte(idx);
    }

    protected override void Finish()
    {
        parsedText = buffer.ToString();
        SetActive(false);
        base.Finish();
    }
}
