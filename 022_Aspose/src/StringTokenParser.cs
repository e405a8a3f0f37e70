/*
 * A node that gathers every byte it is given, spaces included, as ASCII text, and publishes that
 * text through GetParsedText when Finish runs. It sets two key strings and a three-entry match
 * table from the string table, and it has no child filters.
 */
using System.Text;

internal sealed class StringTokenParser : BaseNode
{
    private string elementName;
    private StringBuilder elementValue;

    public StringTokenParser(PixelBufferOptions metadata, BaseNode prev)
                       : base(metadata, prev)
    {
        this.keyElements = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.DecodeString(2109492864)),
            Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582186))
        };
        this.map = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.DecodeString(2109594052)),
            Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502555)),
            Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502531))
        };
        this.SetChildren(new FilterNode[0]);
    }

    public string GetParsedText()
    {
        return elementName;
    }

    public void SetParsedText(string elementName)
    {
        this.elementName = elementName;
    }

    public override void Initialize()
    {
        elementName = null;
        // Initialize must run before any byte is appended, as the constructor leaves elementValue
        // null.
        elementValue = new StringBuilder();
        base.Initialize();
    }

    protected override void AppendNextByte(int idx)
    {
        elementValue.Append(Encoding.ASCII.GetString(new byte[] { content[idx] }));
        base.AppendNextByte(idx);
    }

    public override void SetMetadata(object data)
    {
        // Only forwards to the base and adds no handling of its own.
        base.SetMetadata(data);
    }

    protected override void Finish()
    {
        elementName = elementValue.ToString();
        base.Finish();
    }
}
