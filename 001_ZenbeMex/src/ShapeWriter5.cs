/*
 * Writes a shape in two calls: WriteShapeProperties opens the output and WriteShapeTail closes it,
 * so the two must be called as a pair around anything written in between. Both calls dispatch on
 * the kind in the shape's drawing info to a specialized writer. Both also ask NeedsWrapper whether
 * to add two enclosing elements, which are opened before the body and closed, in reverse order,
 * after the kind-specific end. The decision is recomputed in each call, so the shape's top-level
 * flag and its parent must not change between the two calls.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Writes a shape, wrapping top-level shapes in their enclosing DrawingML elements.
/// </summary>
internal static class ShapeWriter5
{
    internal static void WriteShapeProperties(ShapeBase shape, WriteContext context)
    {
        if (NeedsWrapper(shape))
        {
            DocumentWriter writer = context.GetWriter();
            // Strict export changes both the namespace part name and the kind-dependent attribute
            // value written on the wrapper.
            bool isStrict = context.GetExportMode() == ExportMode3.Strict;
            writer.WriteStartElement(StringTable.GetString(1247588298));
            writer.WriteAttributeString(StringTable.GetString(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, isStrict));
            writer.WriteStartElement(StringTable.GetString(1247588282));
            writer.WriteAttributeString(StringTable.GetString(1247170406), ErrorMessages3.GetMessage(shape.GetDrawingInfo().GetKind(), isStrict));
        }
        WriteShapeBody(shape, context);
    }

    internal static void WriteShapeTail(ShapeBase shape, WriteContext context)
    {
        WriteShapeEnd(shape, context);
        if (NeedsWrapper(shape))
        {
            // The inner wrapper is closed before the outer one, the reverse of the order in which
            // they were opened.
            context.GetWriter().WriteEndElement(StringTable.GetString(1247588282));
            context.GetWriter().WriteEndElement(StringTable.GetString(1247588298));
        }
    }

    private static bool NeedsWrapper(ShapeBase shape)
    {
        // A top-level shape always gets the wrapper. A nested shape gets it only when its parent
        // is a group shape whose drawing info has the Group kind.
        if (shape.IsTopLevel)
            return true;

        Node parent = shape.ParentNode;
        // The cast to ShapeBase runs only after the node-type check has passed, because &&
        // short-circuits.
        return parent.NodeType == NodeType.GroupShape && ((ShapeBase)parent).GetDrawingInfo() != null && ((ShapeBase)parent).GetDrawingInfo().GetKind() == CellState2.Group;
    }

    private static void WriteShapeBody(ShapeBase shape, WriteContext context)
    {
        // Every known kind has a writer here; a kind with no case throws ArgumentException.
        switch (shape.GetDrawingInfo().GetKind())
        {
            case CellState2.Exported:
            case CellState2.ExportedAlternate:
                ShapeExporter.WriteShape(shape, context);
                return;
            case CellState2.DrawingShape:
                ShapeWriter4.WriteShape(shape, context);
                return;
            case CellState2.Picture:
            case CellState2.PictureAlternate:
                ShapeImageWriter.WriteShapeImage(shape, context);
                return;
            case CellState2.Diagram:
                DiagramPartWriter.WriteDiagram(shape.GetDrawingInfo(), context);
                return;
            case CellState2.None:
            case CellState2.Legacy:
            case CellState2.LegacyAlternate:
                LegacyShapeWriter.WriteStart(shape, context);
                return;
            case CellState2.Annotated:
            case CellState2.AnnotatedAlternate:
                ShapeAnnotator.Annotate(shape, context);
                return;
            case CellState2.Special:
                SpecialShapeWriter.WriteShape(shape, context);
                return;
            case CellState2.Group:
                GroupShapeWriter.WriteStart(shape, context);
                return;
            default:
                throw new ArgumentException(StringTable.GetString(1247588270));
        }
    }

    private static void WriteShapeEnd(ShapeBase shape, WriteContext context)
    {
        // Only some kinds write closing output. DrawingShape, Picture, Diagram, Special and
        // PictureAlternate do all their writing in WriteShapeBody and simply return here, and any
        // kind without a case throws.
        switch (shape.GetDrawingInfo().GetKind())
        {
            case CellState2.Exported:
            case CellState2.ExportedAlternate:
                ShapeExporter.FinishWriting(context);
                return;
            case CellState2.None:
            case CellState2.Legacy:
            case CellState2.LegacyAlternate:
                LegacyShapeWriter.WriteEnd(shape, context);
                return;
            case CellState2.Annotated:
            case CellState2.AnnotatedAlternate:
                ShapeAnnotator.ClearAnnotation(context);
                return;
            case CellState2.Group:
                GroupShapeWriter.WriteEnd(context, shape);
                return;
            case CellState2.DrawingShape:
            case CellState2.Picture:
            case CellState2.Diagram:
            case CellState2.Special:
            case CellState2.PictureAlternate:
                return;
            default:
                throw new ArgumentException(StringTable.GetString(1247588270));
        }
    }
}
