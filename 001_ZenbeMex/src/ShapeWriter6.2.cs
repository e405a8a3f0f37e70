/*
 * Writes the opening and closing XML of a shape, group or image node, with element names chosen by
 * whether the context's compatibility mode is strict. WriteShapeStart opens the outer element and
 * writes its id, its paragraph list, a NodeSerializer root for plain shapes, and its layout
 * expression. It then either opens two nested elements for child content and leaves them open, or
 * writes a closed anchor element. WriteShapeEnd must follow the children and closes what
 * WriteShapeStart left open, so HasChildNodes must give the same answer at both calls.
 */
using System;
using ZenbeMex.Drawing;

internal static class ShapeWriter6
{
    internal static void WriteShapeStart(ShapeBase shape, ChartContext3 context)
    {
        XmlWriter writer;
        string tag;
        TextFrameShape frame;
        bool isStrict;
        CloneableNode3 node = shape.GetShapeNode();
        // Any other node type is rejected before anything is written.
        if (node.GetShapeType() != ShapeType2.Shape && node.GetShapeType() != ShapeType2.Group && node.GetShapeType() != ShapeType2.Image)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076341307));
        }
        frame = (TextFrameShape)node;
        isStrict = context.GetResolver() == CompatMode.Strict;
        string elementName;
        string startTag;
        switch (frame.GetShapeType())
        {
            case ShapeType2.Shape:
                elementName = StringTable2.Lookup(-2076887082);
                startTag = StringTable2.Lookup(-2076341164);
                break;
            case ShapeType2.Group:
                elementName = isStrict ? StringTable2.Lookup(-2076319363) : StringTable2.Lookup(-2076893657);
                startTag = string.Format(StringTable2.Lookup(-2076341183), (object)elementName);
                break;
            case ShapeType2.Image:
                elementName = StringTable2.Lookup(-2076887082);
                startTag = StringTable2.Lookup(-2076341133);
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076341307));
        }
        writer = context.GetWriter();
        writer.WriteStart(startTag);
        if (frame.GetShapeType() == ShapeType2.Group && !isStrict)
        {
            // Only non-strict groups carry this extra type attribute.
            writer.WriteAttribute(StringTable2.Lookup(-2076341139), NameBuilder.GetTypeName(ShapeType2.Group, false));
        }
        ShapeIdHelper.WriteShapeId(elementName, frame, context);
        OfficeMathWriter2.WriteParagraphList(frame, context);
        if (shape.GetShapeNode().GetShapeType() == ShapeType2.Shape)
        {
            NodeSerializer.WriteRoot((TextFrameShape)shape.GetShapeNode(), context);
        }
        ShapeLayoutHelper.WriteExpression(frame, context);
        if (shape.HasChildNodes)
        {
            tag = isStrict ? StringTable2.Lookup(-2076341106) : StringTable2.Lookup(-2076341091);
            writer.WriteStart(tag);
            writer.WriteAttribute(StringTable2.Lookup(-2076903949), shape.GetGroupId());
            tag = isStrict ? StringTable2.Lookup(-2076341076) : StringTable2.Lookup(-2076341064);
            writer.WriteStart(tag);
            // Returning here skips the anchor element, so a shape with children never writes one;
            // WriteShapeEnd closes the two open elements.
            return;
        }
        // An anchor id of 0 or less means no anchor element is written.
        if (shape.GetAnchorId() > 0)
        {
            tag = isStrict ? StringTable2.Lookup(-2076340999) : StringTable2.Lookup(-2076341034);
            writer.WriteStart(tag);
            writer.WriteAttribute(StringTable2.Lookup(-2076903949), shape.GetAnchorId());
            writer.WriteAttribute(StringTable2.Lookup(-2076316879), shape.GetAnchorIndex());
            writer.WriteEnd(tag);
        }
    }

    internal static void WriteShapeEnd(ShapeBase shape, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        if (shape.HasChildNodes)
        {
            writer.WriteEnd(isStrict ? StringTable2.Lookup(-2076341076) : StringTable2.Lookup(-2076341064));
            writer.WriteEnd(isStrict ? StringTable2.Lookup(-2076341106) : StringTable2.Lookup(-2076341091));
        }
        // Groups write their NodeSerializer root after the children, whereas plain shapes write it
        // in WriteShapeStart.
        if (shape.GetShapeNode().GetShapeType() == ShapeType2.Group)
        {
            NodeSerializer.WriteRoot((TextFrameShape)shape.GetShapeNode(), context);
        }
        // Closes the outer element opened by WriteStart(startTag).
        writer.WriteEnd();
    }
}
