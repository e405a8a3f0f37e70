/*
 * Turns a hyperlink element into a link on the node it wraps. The element's attributes are read
 * into locals first, then clvh processes its content. Comparing the container's last child before
 * and after clvh decides the path: a single new shape gets the link as shape properties; anything
 * else is wrapped in a hyperlink field of start, code, separator and end nodes.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Tables;

internal sealed class HyperlinkNodeVisitor : XmlNodeProcessor
{
    public HyperlinkNodeVisitor()
    {
    }

    internal override void Visit(DocumentWriter3 writer)
    {
        ReaderBase2 r;

        string ext = string.Empty;
        string id = string.Empty;
        string highlightClick = string.Empty;
        string target = string.Empty;
        string historyLink = string.Empty;
        bool stopSound = false;

        // The loop runs while the reader has attributes. Each recognised local name fills one
        // local, and the id first passes through writer.akht. An unrecognised name raises a minor
        // formatting-loss warning and is otherwise skipped.
        for (r = writer.akhr(); r.HasAttributes(); )
        {
            string s = r.GetLocalName();

            if (s == StringTable2.Lookup(-2076311906))
                ext = r.GetValue();
            else if (s == StringTable2.Lookup(-2076403804))
                historyLink = r.GetValue();
            else if (s == StringTable2.Lookup(-2076313844))
                stopSound = r.ValueBool();
            else if (s == StringTable2.Lookup(-2076903949))
                id = writer.akht(r.GetValue());
            else if (s == StringTable2.Lookup(-2076314399))
                highlightClick = r.GetValue();
            else if (s == StringTable2.Lookup(-2076313838))
                target = r.GetValue();
            else
                r.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, r.GetLocalName());
        }

        // The last child taken before clvh marks where the new content begins, and the field start
        // is inserted after it.
        Node lastNode = writer.dzba().LastChild;
        clvh(writer);

        Node currentNode = writer.dzba().LastChild;
        // This holds when the new last child is a ShapeBase that directly follows the old last
        // child. If the container was empty, both lastNode and the first child's PreviousSibling
        // are null.
        if (currentNode is ShapeBase && currentNode.PreviousSibling == lastNode)
        {
            // Add link attributes to current shape.
            ShapeBase shape = (ShapeBase)currentNode;
            // Id and ext are joined into one value under key 898. The highlight and target keys
            // are written only when StringHelper.IsValid accepts the value.
            shape.fekm(898, UriPathHelper.AppendSegment(id, ext));
            if (StringHelper.IsValid(highlightClick))
                shape.fekm(4120, highlightClick);

            if (StringHelper.IsValid(target))
                shape.fekm(909, target);
        }
        else
        {
            // Create FieldStart.
            FieldStart fieldStart = new FieldStart(writer.akhs(), new FontProperties(), FieldType.FieldHyperlink);
            // Each insert uses the node placed just before it as the reference (lastNode, then
            // fieldStart, then fieldCode), so start, code and separator keep that order. The end
            // node is added separately through dzar.
            writer.dzaq(writer.dzba(), fieldStart, lastNode);

            // Create FieldCode.

            FieldCode2 fieldData = new FieldCode2(id, ext, target, highlightClick, historyLink,
                                             !stopSound);
            // ehsv runs before ehsw is read, and ehsw supplies the text of the code run.
            fieldData.ehsv();

            Run fieldCode = new Run(writer.akhs(), fieldData.ehsw());
            writer.dzaq(writer.dzba(), fieldCode, fieldStart);

            // Create FieldSeparator.
            FieldSeparator fieldSep = new FieldSeparator(writer.akhs(), new FontProperties(), FieldType.FieldHyperlink);
            writer.dzaq(writer.dzba(), fieldSep, fieldCode);

            // Create FieldEnd.
            FieldEnd fieldEnd = new FieldEnd(writer.akhs(), new FontProperties(), FieldType.FieldHyperlink, true);
            writer.dzar(fieldEnd);

            // Key 130 is copied only when the new last node is a Run. It goes from that run to all
            // four field nodes, so they share its value.
            if (currentNode != null && currentNode.NodeType == NodeType.Run)
            {
                // Apply font to all nodes in the field.
                FontProperties attr = ((Run)currentNode).ffyk();
                attr.CopyKeysTo((PropertyMap)fieldCode.ffyk(), new int[] { 130 });
                attr.CopyKeysTo((PropertyMap)fieldStart.ffyk(), new int[] { 130 });
                attr.CopyKeysTo((PropertyMap)fieldSep.ffyk(), new int[] { 130 });
                attr.CopyKeysTo((PropertyMap)fieldEnd.ffyk(), new int[] { 130 });
            }
        }
    }
}
