/*
 * Moves the children of a container node into a paragraph or onto that paragraph's parent. Nodes
 * with run properties are tagged with an Inserted border descriptor built from the ParagraphInfo2
 * caption and timestamp. A tableNo of 0 puts content into the given paragraph; any other value
 * appends it to the paragraph's parent instead.
 */
using System.Linq;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

/// <summary>
/// Utility methods.
/// </summary>
internal static class ParagraphMerger2
{
    private static void MergeChildren(Paragraph cell, CompositeNode iblTable, ParagraphInfo2 rows, int tableNo)
    {
        // Here the grandchildren are tagged, not the direct children. A child paragraph's inlines
        // merge into cell only while cell is still empty, so after one non-empty merge every later
        // paragraph goes to cell's parent.
        foreach (CompositeNode iblNode in iblTable.GetChildNodes(NodeType.Any, false))
        {
            foreach (Node iblNode2 in iblNode.GetChildNodes(NodeType.Any, false))
            {
                ApplyDescriptor(iblNode2, rows);
            }

            var paragraph = iblNode as Paragraph;
            if (CanMergeInto(cell, tableNo, paragraph))
            {
                cell.CopyJustifyPropertiesFrom(paragraph.GetFormatting());
                foreach (Inline iblInline in paragraph.GetChildNodes(NodeType.Any, false))
                {
                    cell.AppendChild(iblInline);
                }
            }
            else
            {
                cell.ParentNode.AppendChild(iblNode);
            }
        }
    }

    private static bool CanMergeInto(Paragraph cell, int tableNo, Paragraph paragraph)
    {
        return paragraph != null && !cell.HasChildNodes && tableNo == 0;
    }

    private static void MoveMarkedNodes(Paragraph cell, CompositeNode iblTable, ParagraphInfo2 rows, int tableNo)
    {
        foreach (Node node in iblTable.GetChildNodes(NodeType.Any, false))
        {
            if (!ApplyDescriptor(node, rows))
            {
                continue;
            }

            // Only tagged nodes move. With tableNo 0 a deep copy goes into cell; otherwise the
            // node itself goes into a Clone(false) of cell, which is appended to cell's parent.
            if (tableNo == 0)
            {
                cell.AppendChild(node.Clone(true));
            }
            else
            {
                var paragraph2 = (Paragraph)cell.Clone(false);
                paragraph2.AppendChild(node);
                cell.ParentNode.AppendChild(paragraph2);
            }
        }
    }

    private static bool ApplyDescriptor(Node node, ParagraphInfo2 info)
    {
        var properties = GetRunProperties(node);
        // A node that is not an IParagraphSource, or that returns no properties, stays untagged
        // and gives false.
        if (properties == null)
        {
            return false;
        }

        var descriptor = new BorderDescriptor(BorderType2.Inserted, info.GetCaption(), info.GetTimestamp());
        properties.AddDescriptor(descriptor);
        return true;
    }

    private static string FindValue(PathDataStream stream)
    {
        // Walks the attributes and returns the value of the first one whose local name matches the
        // looked-up name, or null when none does.
        while (stream.HasAttributes())
        {
            if (stream.GetLocalName() == StringTable2.Lookup(-2076306879))
            {
                return stream.GetValue();
            }
        }

        return null;
    }

    private static FontProperties GetRunProperties(Node node)
    {
        return (node as IParagraphSource)?.GetProperties();
    }
}
