/*
 * Watches node replacements and records what the new nodes are: flags for footnotes and form
 * fields, and a set of structured document tags whose XML mapping is active. Only the new node is
 * inspected. The flags are only ever set true and never cleared, so they answer whether any such
 * node appeared.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class NodeTagVisitor : INodeReplacer
{
    private readonly UniqueSet<StructuredDocumentTag> structuredTags;

    private bool hasFootnote;
    private bool hasFormField;

    internal NodeTagVisitor()
    {
        this.structuredTags = new UniqueSet<StructuredDocumentTag>();
    }

    void INodeReplacer.Replace(Node oldNode, Node newNode)
    {
        // Node types other than these three are ignored.
        switch (newNode.NodeType)
        {
            case NodeType.Footnote:
                this.SetHasFootnote(true);
                break;

            case NodeType.FormField:
                this.SetHasFormField(true);
                break;

            case NodeType.StructuredDocumentTag:
                {
                    var sdt = (StructuredDocumentTag)newNode;
                    // Tags with no mapping, or with one that is not mapped, are not collected.
                    if (sdt.XmlMapping != null && sdt.XmlMapping.IsMapped())
                    {
                        this.GetStructuredTags().Add(sdt);
                    }

                    break;
                }
        }
    }

    internal UniqueSet<StructuredDocumentTag> GetStructuredTags() => this.structuredTags;

    internal bool HasFootnote() => this.hasFootnote;

    private void SetHasFootnote(bool value)
    {
        this.hasFootnote = value;
    }

    internal bool HasFormField() => this.hasFormField;

    private void SetHasFormField(bool value)
    {
        this.hasFormField = value;
    }
}
