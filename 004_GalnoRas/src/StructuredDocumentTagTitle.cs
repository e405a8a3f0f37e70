/*
 * A child node of a StructuredDocumentTag that carries its title as a ContentControlTitleSetter
 * child. The tag also serves as this node's parent, and the node reports itself as
 * NodeKind2.Comment.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class StructuredDocumentTagTitle : DocumentNodeBase {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private StructuredDocumentTag tag;

    internal StructuredDocumentTagTitle(Document document, StructuredDocumentTag tag)
        : base(document) {
        this.tag = tag;
        AppendTitle(document);
    }

    private void AppendTitle(Document document) {
        // The title is read once here; a later SetParentNode does not rebuild this child.
        base.AppendChild(new ContentControlTitleSetter(document, tag.Title));
    }

    internal override void SetParentNode(Node node) {
        // The cast throws InvalidCastException for any other node type.
        tag = (StructuredDocumentTag)node;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override Node GetParentNode() {
        return tag;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind2 GetNodeRecord() {
        return NodeKind2.Comment;
    }
}
