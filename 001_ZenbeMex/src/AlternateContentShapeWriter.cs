/*
 * Writes the opening and closing markup for a drawing shape. The writer for each step is chosen by
 * the value of shapeBase.yd().k31RIm(). Top-level shapes, and shapes whose parent group has kind
 * g7.m, are also wrapped in mc:AlternateContent and mc:Choice elements. WriteShapeStart and
 * WriteShapeEnd must be called as a pair, because the end call closes the elements the start call
 * opened, in reverse order.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;

internal static class AlternateContentShapeWriter
{
    internal static void WriteShapeStart(ShapeBase shapeBase, IFa output)
    {
        if (RequiresAlternateContent(shapeBase))
        {
            rGa writer = output.Ga();
            // strict is true only when HFa1RIe() returns (pbb)2, and both namespace lookups take
            // it, so Requires and xmlns:p follow the same choice.
            bool strict = output.HFa1RIe() == (pbb)2;
            writer.vJ1RIb("mc:AlternateContent");
            writer.i("Requires", Iva.m(Hva.DrawingMLMain, strict));
            writer.vJ1RIb("mc:Choice");
            writer.i("xmlns:p", Wxa.e(shapeBase.yd().k31RIm(), strict));
        }
        // When wrapping applies, the content is opened inside mc:Choice, so it must be closed
        // before the wrapper.
        WriteContentStart(shapeBase, output);
    }
    internal static void WriteShapeEnd(ShapeBase shapeBase, IFa output)
    {
        // Content is closed before mc:Choice and mc:AlternateContent, which reverses the order
        // used in WriteShapeStart and keeps the elements nested.
        WriteContentEnd(shapeBase, output);
        if (RequiresAlternateContent(shapeBase))
        {
            output.Ga().vJ1RIc("mc:Choice");
            output.Ga().vJ1RIc("mc:AlternateContent");
        }
    }
    private static bool RequiresAlternateContent(ShapeBase shapeBase)
    {
        if (shapeBase.IsTopLevel)
        {
            return true;
        }
        // A child shape is wrapped only if its parent is a group with a non-null yd() whose kind
        // is g7.m; the && chain stops before the casts and the k31RIm() call if an earlier check
        // fails.
        Node parentNode = shapeBase.ParentNode;
        return parentNode.NodeType == NodeType.GroupShape && ((ShapeBase)parentNode).yd() != null && ((ShapeBase)parentNode).yd().k31RIm() == g7.m;
    }
    private static void WriteContentStart(ShapeBase shapeBase, IFa output)
    {
        // A kind with no case here throws ArgumentException, so a new g7 kind needs a case both
        // here and in WriteContentEnd.
        switch (shapeBase.yd().k31RIm())
        {
            case g7.f:
            case g7.k:
                uxa.a(shapeBase, output);
                break;
            case g7.c:
                Zxa.a(shapeBase, output);
                break;
            case g7.g:
            case g7.n:
                Cxa.a(shapeBase, output);
                break;
            case g7.h:
                // This writer receives yd() itself, not the shape.
                Mxa.a(shapeBase.yd(), output);
                break;
            case g7.b:
            case g7.a:
            case g7.i:
                fya.a(shapeBase, output);
                break;
            case g7.d:
            case g7.j:
                Uxa.a(shapeBase, output);
                break;
            case g7.l:
                Fxa.a(shapeBase, output);
                break;
            case g7.m:
                Sxa.a(shapeBase, output);
                break;
            default:
                throw new ArgumentException("Unknown shape type");
        }
    }
    private static void WriteContentEnd(ShapeBase shapeBase, IFa output)
    {
        switch (shapeBase.yd().k31RIm())
        {
            case g7.f:
            case g7.k:
                uxa.d(output);
                break;
            case g7.b:
            case g7.a:
            case g7.i:
                fya.b(shapeBase, output);
                break;
            case g7.d:
            case g7.j:
                Uxa.b(output);
                break;
            case g7.m:
                Sxa.b(output, shapeBase);
                break;
            default:
                throw new ArgumentException("Unknown shape type");
            // These kinds have no end step, but they are listed so they do not fall into the
            // throwing default.
            case g7.c:
            case g7.g:
            case g7.h:
            case g7.l:
            case g7.n:
                break;
        }
    }
}
