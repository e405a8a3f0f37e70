/*
 * Placeholder node that reports NodeType.Null, has empty text, and whose Accept returns true
 * without visiting anything.
 */
using ZenbeMex;

internal sealed class NullNode : Node
{
    internal NullNode(DocumentBase documentBase) : base()
    {
        this.fgzf(documentBase);
    }

    public override NodeType NodeType
    {
        get
        {
            return NodeType.Null;
        }
    }

    public override string GetText()
    {
        return string.Empty;
    }

    public override bool Accept(DocumentVisitor visitor)
    {
        return true;
    }
}
