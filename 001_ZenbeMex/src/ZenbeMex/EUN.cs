/*
 * Writes a shape to the drawing part in two paired calls. d opens the two wrapper elements, but
 * only for top-level shapes or children of a graphic-frame group, and then writes the body that
 * matches the shape kind. v writes the kind-specific closing first and then closes the wrappers.
 * Callers must call v after d for the same shape, because only v closes the wrapper tags that d
 * opened.
 */
using System;

namespace ZenbeMex;

/// <summary>
/// Serialize object's data to drawing part.
/// </summary>
internal static class EUN
{
    /// <summary>
    /// Write shape data to drawing part. Writes shape start tag.
    /// </summary>
    internal static void d(ZenbeMex.Drawing.ShapeBase shape, tUR context)
    {
        if (IsTopLevel(shape))
        {
            VCk vCk = context.a3();
            // isStrict selects the strict or transitional namespace variant for both attribute
            // values written below.
            bool isStrict = context.cURiFB() == cCb.Strict;
            vCk.jpiFv(YFP.O(-746332186));
            vCk.O(YFP.O(-746339216), bUb.N(BUb.DrawingMLMain, isStrict));
            vCk.jpiFv(YFP.O(-746332202));
            // This attribute value depends on the shape kind as well as on the conformance class.
            vCk.O(YFP.O(-745980751), hUN.n(shape.jm().D1iFY(), isStrict));
        }

        WriteShapeBody(shape, context);
    }

    /// <summary>
    /// Write shape data to drawing part. Writes closing tags.
    /// </summary>
    internal static void v(ZenbeMex.Drawing.ShapeBase shape, tUR context)
    {
        WriteShapeClosing(shape, context);
        if (IsTopLevel(shape))
        {
            // The wrappers are closed innermost first, the reverse of the order in which d opened
            // them.
            context.a3().jpiFc(YFP.O(-746332202));
            context.a3().jpiFc(YFP.O(-746332186));
        }
    }

    private static bool IsTopLevel(ZenbeMex.Drawing.ShapeBase shape)
    {
        if (shape.IsTopLevel)
        {
            return true;
        }

        var parentNode = shape.ParentNode;
        // A shape inside a group also counts as top level when that group is a graphic frame, so
        // each such child gets its own wrapper. This line reads parentNode without a null check.
        return parentNode.NodeType == ZenbeMex.NodeType.GroupShape && ((ZenbeMex.Drawing.ShapeBase)parentNode).jm() != null && ((ZenbeMex.Drawing.ShapeBase)parentNode).jm().D1iFY() == EU4.GraphicFrame;
    }

    private static void WriteShapeBody(ZenbeMex.Drawing.ShapeBase shape, tUR context)
    {
        // Any unlisted kind throws ArgumentException, so a new kind must be added both here and in
        // WriteShapeClosing.
        switch (shape.jm().D1iFY())
        {
            case EU4.WordprocessingCanvas:
            case EU4.LockedCanvas:
                IUN.d(shape, context);
                break;
            case EU4.Picture:
                oUN.d(shape, context);
                break;
            case EU4.Chart:
            case EU4.ChartEx:
                sUN.d(shape, context);
                break;
            case EU4.Diagram:
                // Diagram is the only case that passes the value of jm() instead of the shape.
                zUN.d(shape.jm(), context);
                break;
            case EU4.WordprocessingShape:
            case EU4.ConnectorShape:
            case EU4.Shape:
                cUV.d(shape, context);
                break;
            case EU4.WordprocessingGroupShape:
            case EU4.GroupShape:
                qUN.d(shape, context);
                break;
            case EU4.ContentPart:
                LUN.d(shape, context);
                break;
            case EU4.GraphicFrame:
                PUN.d(shape, context);
                break;
            default:
                throw new ArgumentException(YFP.O(-746332222));
        }
    }

    private static void WriteShapeClosing(ZenbeMex.Drawing.ShapeBase shape, tUR context)
    {
        switch (shape.jm().D1iFY())
        {
            case EU4.WordprocessingCanvas:
            case EU4.LockedCanvas:
                IUN.t(context);
                break;
            case EU4.WordprocessingShape:
            case EU4.ConnectorShape:
            case EU4.Shape:
                cUV.v(shape, context);
                break;
            case EU4.WordprocessingGroupShape:
            case EU4.GroupShape:
                qUN.v(context);
                break;
            case EU4.GraphicFrame:
                PUN.v(context, shape);
                break;
            // These kinds write nothing on closing here.
            case EU4.Picture:
            case EU4.Chart:
            case EU4.ChartEx:
            case EU4.Diagram:
            case EU4.ContentPart:
                break;
            default:
                throw new ArgumentException(YFP.O(-746332222));
        }
    }
}
