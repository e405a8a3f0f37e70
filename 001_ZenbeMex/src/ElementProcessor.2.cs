/*
 * Reads the WordML element at the reader's current position and passes it to the handler that
 * matches its local name. When the builder says to skip, it only records a data-loss warning. An
 * element whose name matches no handler is not dropped: each of its children is processed
 * recursively with the same format and buffer, so known elements nested at any depth are still
 * handled.
 */
using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Dispatches WordML child elements to their readers.
/// </summary>
internal static partial class ElementProcessor
{
    private static void ProcessElement(DocumentBuilder3 builder, RowFormat format, NodeBuffer buffer)
    {
        TokenReader3 reader = builder.GetReader();
        // A skipped element is not read any further, and nothing is added to the document for it.
        if (builder.ShouldSkip())
        {
            builder.AddWarning(WarningType.DataLoss, WarningSource.WordML, StringTable.GetString(1247577117));
            return;
        }

        string name = reader.GetLocalName();
        if (name == StringTable.GetString(1247568788))
        {
            TableStyleSerializer.WriteStyleElements(format, builder);
            return;
        }
        if (name == StringTable.GetString(1247568774))
        {
            RowPropertyReader.Read(format, builder);
            return;
        }
        if (name == StringTable.GetString(1247650717))
        {
            ServiceLocator2.GetTextRenderer().Render(builder);
            // The renderer appends its output to the current node, so the last child is the node
            // it just produced, and that node is recorded in the buffer.
            buffer.AddNode(builder.GetCurrentNode().LastChild);
            return;
        }
        if (name == StringTable.GetString(1247786753))
        {
            ContentWriter.Process(builder);
            return;
        }
        if (name == StringTable.GetString(1247652016))
        {
            EditableRangeBuilder.WriteEditableRangeStart(builder);
            return;
        }
        if (name == StringTable.GetString(1247652000))
        {
            EditableRangeBuilder.WriteEditableRangeEnd(builder);
            return;
        }
        if (name == StringTable.GetString(1247024177))
        {
            ServiceLocator2.GetNodeFactory().CreateNode(builder);
            Node node = builder.GetCurrentNode().LastChild;
            // The new node is recorded as detached in the buffer and then removed from the tree,
            // so it is kept through the buffer and not in the document.
            buffer.AddDetached(node);
            node.Remove();
            return;
        }

        string parentName = reader.GetLocalName();
        while (reader.MoveToChild(parentName))
            ProcessElement(builder, format, buffer);
    }

    private sealed partial class NodeBuffer
    {
        private List<Node> m_nodes;

        public NodeBuffer()
        {
        }
    }
}
