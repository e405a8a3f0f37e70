/*
 * Writes a shape's DrawingML markup in two halves, so the calls must be paired around any child
 * output. WriteShape opens an optional graphic wrapper and then starts the type-specific content.
 * FinishShape closes that content and then the wrapper. The wrapper is two nested elements, the
 * outer one carrying the main namespace in strict or transitional form. It is written for
 * top-level shapes and for children of Group-type group shapes. Each half dispatches on the shape
 * type to a dedicated writer, and unlisted types throw.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Contains methods that convert shape elements to
/// Open Office XML elements.
/// </summary>
internal static class ShapeWriter4
{
    /// <summary>
    /// Performs convert.
    /// </summary>
    internal static void WriteShape(ShapeBase shape, ChartContext3 context) {
        // Same test as in FinishShape, which keeps the opening and closing elements balanced.
        if (NeedsGraphicWrapper(shape)) {
            XmlWriter writer = context.clni();
            // Strict mode selects the strict variants for both attribute values below.
            bool isStrict = context.afca() == CompatMode.Strict;

            writer.efsg(StringTable2.Lookup(-2076338434));
            writer.cmvb(StringTable2.Lookup(-2076319668), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, isStrict));

            writer.efsg(StringTable2.Lookup(-2076338450));
            writer.cmvb(StringTable2.Lookup(-2076743479), NameBuilder.enbe(shape.feqe().annz(), isStrict));
        }

        // Content always starts, wrapper or not, and it sits inside the wrapper when one was
        // opened.
        WriteContentStart(shape, context);
    }

    /// <summary>
    /// Performs convert.
    /// </summary>
    internal static void FinishShape(ShapeBase shape, ChartContext3 context) {
        // Content closes first, so elements close in the reverse of their WriteShape order.
        WriteContentEnd(shape, context);

        if (NeedsGraphicWrapper(shape)) {
            // The inner element closes before the outer one, mirroring the order they were opened.
            context.clni().efsh(StringTable2.Lookup(-2076338450));
            context.clni().efsh(StringTable2.Lookup(-2076338434));
        }
    }

    private static bool NeedsGraphicWrapper(ShapeBase shape) {
        if (shape.IsTopLevel)
            return true;

        Node parent = shape.ParentNode;
        // The casts run only after NodeType confirms a group shape, and wrapping also requires the
        // parent's own type to be Group.
        return parent.NodeType == NodeType.GroupShape && ((ShapeBase)parent).feqe() != null &&
               ((ShapeBase)parent).feqe().annz() == ShapeType2.Group;
    }

    private static void WriteContentStart(ShapeBase shape, ChartContext3 context) {
        // Picture and TextBox share the generic shape writer, and the OLE, ink and group types
        // have matching end calls in WriteContentEnd.
        switch (shape.feqe().annz()) {
            case ShapeType2.Shape:
            case ShapeType2.Picture:
            case ShapeType2.TextBox:
                ShapeWriter6.WriteShapeStart(shape, context);
                break;
            case ShapeType2.Chart:
                irh.cbol(shape, context);
                break;
            case ShapeType2.OleObject:
            case ShapeType2.OleControl:
                dqq.awfg(shape, context);
                break;
            case ShapeType2.Ink:
            case ShapeType2.InkContent:
                xjk.faek(shape, context);
                break;
            case ShapeType2.Markup:
            case ShapeType2.MarkupAlternate:
                ShapeMarkupWriter.WriteShapeMarkup(shape, context);
                break;
            case ShapeType2.Diagram:
                DiagramPartWriter.WriteDiagram(shape.feqe(), context);
                break;
            case ShapeType2.Canvas:
                lkv.cqhb(shape, context);
                break;
            case ShapeType2.Group:
                ShapeMessageWriter.WriteShapeMessage(shape, context);
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076341998));
        }
    }

    private static void WriteContentEnd(ShapeBase shape, ChartContext3 context) {
        switch (shape.feqe().annz()) {
            case ShapeType2.Shape:
            case ShapeType2.Picture:
            case ShapeType2.TextBox:
                ShapeWriter6.WriteShapeEnd(shape, context);
                break;
            case ShapeType2.OleObject:
            case ShapeType2.OleControl:
                dqq.awfg(context);
                break;
            case ShapeType2.Ink:
            case ShapeType2.InkContent:
                xjk.faek(context);
                break;
            case ShapeType2.Group:
                ShapeMessageWriter.WriteShapeEnd(context, shape);
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076341998));
            // These types need no closing step here.
            case ShapeType2.Chart:
            case ShapeType2.Markup:
            case ShapeType2.Diagram:
            case ShapeType2.Canvas:
            case ShapeType2.MarkupAlternate:
                break;
        }
    }
}
