/*
 * Placeholder node of type Null: it has empty text and accepts any visitor by returning true
 * without calling it.
 */
using ZenbeMex;

internal sealed class NullNode : Node
{
    internal NullNode(DocumentBase document)
    {
        SetDocument(document);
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
