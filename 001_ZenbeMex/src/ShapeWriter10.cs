/*
 * Emits the element for a shape or group and its nested caption element. WriteShape derives an
 * element id from the shape's own type, the type of its topmost shape ancestor, and whether the
 * compat mode is Modern. It opens that element, writes the group attribute, id and caption, and
 * leaves the element open for CloseContainer. WriteCaption opens and closes its own element around
 * the state, node, element, section and entry writers.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapeWriter10
{
    internal static void WriteShape(ShapeBase shape, ChartContext3 writer)
    {
        CloneableNode3 node = shape.GetShapeNode();
        ShapeType2 shapeType = node.GetShapeType();

        // Only Shape and Group are handled; any other type throws ArgumentException.
        switch (shapeType)
        {
            case ShapeType2.Shape:
            case ShapeType2.Group:
                {
                    var tagBegin = "<mo";
                    var tag = "v:shape";
                    var writeId = writer.GetResolver() == CompatMode.Modern;
                    var parentShape = GetLastAncestorShape(shape);
                    // A top-level shape is its own ancestor, so its own type is used. A null
                    // ancestor, from a non-shape parent in the chain, also falls back to the
                    // shape's own type.
                    var parentType = parentShape != null ? parentShape.GetShapeNode().GetShapeType() : shapeType;

                    if (shapeType != ShapeType2.Shape)
                    {
                        tagBegin = "<wmo";
                        tag = writeId ? StringTable2.Lookup(-2076319363) : StringTable2.Lookup(-2076338496);
                    }

                    // A shape whose topmost ancestor is a Canvas or Group gets the group tag, even
                    // if it is a plain shape.
                    if (parentType == ShapeType2.Canvas || parentType == ShapeType2.Group)
                    {
                        tag = writeId ? StringTable2.Lookup(-2076319363) : StringTable2.Lookup(-2076338496);
                    }

                    // In the id the tag comes first and the prefix after it.
                    var id = string.Format("_x0000_{0}{1}", tag, tagBegin);

                    var element = (ShapeNode)node;
                    var htmlWriter = writer.GetWriter();

                    // The element is left open; CloseContainer must end it after any children are
                    // written.
                    htmlWriter.StartElement(id);

                    if (shapeType == ShapeType2.Group)
                    {
                        htmlWriter.WriteAttribute("wzi:metafile", NameBuilder.GetShapeName(ShapeType2.Group, writeId));
                    }

                    ShapeIdHelper.WriteId(tag, (CloneableNode3)element, writer);
                    WriteCaption(tag, (DrawableContainer)element, writer);

                    break;
                }

            default:
                throw new ArgumentException("RawElement is not shape or group.");
        }
    }

    internal static void CloseContainer(ChartContext3 writer)
    {
        writer.GetWriter().EndElement();
    }

    /// <summary>
    /// Gets last ancestor shape.
    /// </summary>
    private static ShapeBase GetLastAncestorShape(ShapeBase shape)
    {
        if (shape.IsTopLevel)
        {
            return shape;
        }

        if (shape.ParentNode.NodeType != NodeType.Shape && shape.ParentNode.NodeType != NodeType.GroupShape)
        {
            return null;
        }

        return GetLastAncestorShape((ShapeBase)shape.ParentNode);
    }

    internal static void WriteCaption(string tag, DrawableContainer shape, ChartContext3 writer)
    {
        var htmlWriter = writer.GetWriter();
        var id = string.Format("_x0000_{0}<mobedded", tag);

        htmlWriter.StartElement(id);

        // The priority attribute is considered only for groups and shapes, with the Normal choice
        // passed as the comparison value.
        if (shape.GetShapeType() == ShapeType2.Group || shape.GetShapeType() == ShapeType2.Shape)
        {
            htmlWriter.WriteAttributeIfChanged("w:uiPriority", DrawingEnumMaps.FormatUpn(((ShapeNode)shape).GetChoice()), DrawingEnumMaps.FormatUpn(ChoiceSetThirteen.Normal));
        }

        // Parts are written in this fixed order. The caption element is then closed under the same
        // id, so opens and closes stay balanced.
        ShapeSerializer.WriteShape(shape.GetState(), writer);
        NodeWriter.WriteNode(shape.GetNode(), writer, false);
        DocumentElementWriter.WriteElement(shape.GetElement(), writer, false);
        ReportWriter2.WriteSection(shape.GetOwner(), writer, false);
        ChartPartWriter.WriteEntries(shape.GetEntries(), writer);

        htmlWriter.CloseElement(id);
    }
}
