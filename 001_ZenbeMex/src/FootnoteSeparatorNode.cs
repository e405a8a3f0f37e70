/*
 * Writes footnote and endnote separators, chosen by the child node kind of the current node.
 * Save(ByteBuffer3) opens the separator whose FootnoteSeparatorType has the same name as the kind.
 * Save() closes it with CloseSeparator. Both overloads cover the same six kinds, and any other
 * kind goes to the base handler.
 */
using ZenbeMex.Notes;

internal class FootnoteSeparatorNode : FieldHandlerBase2
{
    internal FootnoteSeparatorNode(ParserContext context)
        : base(context)
    {
    }

    internal override void Save(ByteBuffer3 data)
    {
        // Each of the six node kinds maps one-to-one to the separator type of the same name.
        switch (GetCurrentNode().GetChildNodeType())
        {
            case NodeKind4.FootnoteSeparator:
                GetOutput().WriteSeparator(FootnoteSeparatorType.FootnoteSeparator);
                break;
            case NodeKind4.FootnoteContinuationSeparator:
                GetOutput().WriteSeparator(FootnoteSeparatorType.FootnoteContinuationSeparator);
                break;
            case NodeKind4.FootnoteContinuationNotice:
                GetOutput().WriteSeparator(FootnoteSeparatorType.FootnoteContinuationNotice);
                break;
            case NodeKind4.EndnoteSeparator:
                GetOutput().WriteSeparator(FootnoteSeparatorType.EndnoteSeparator);
                break;
            case NodeKind4.EndnoteContinuationSeparator:
                GetOutput().WriteSeparator(FootnoteSeparatorType.EndnoteContinuationSeparator);
                break;
            case NodeKind4.EndnoteContinuationNotice:
                GetOutput().WriteSeparator(FootnoteSeparatorType.EndnoteContinuationNotice);
                break;
            default:
                // For kinds that are not separators, the data is passed on to the base handler
                // unchanged.
                base.Save(data);
                break;
        }
    }

    internal override void Save()
    {
        NodeKind4 kind = GetCurrentNode().GetChildNodeType();
        // This list must match the six kinds opened in Save(ByteBuffer3), or a separator would be
        // opened without being closed.
        switch (kind)
        {
            case NodeKind4.FootnoteSeparator:
            case NodeKind4.FootnoteContinuationSeparator:
            case NodeKind4.FootnoteContinuationNotice:
            case NodeKind4.EndnoteSeparator:
            case NodeKind4.EndnoteContinuationSeparator:
            case NodeKind4.EndnoteContinuationNotice:
                GetOutput().CloseSeparator();
                break;
            default:
                base.Save();
                break;
        }
    }
}
