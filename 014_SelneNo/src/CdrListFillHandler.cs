/*
 * Applies a list object's transform, fill, outline and opacity to the rasterizer while the object
 * is drawn, then undoes them. BeginObject appends the object's matrix to any current one and saves
 * the earlier matrix, and EndObject clears fill and pen and puts that saved matrix back. Only one
 * matrix is saved per instance, so each BeginObject must be closed by its EndObject before the
 * next BeginObject. Fill and outline are looked up by id in the document, with the object's style
 * as fallback.
 */
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrListFillHandler : CdrTreeRenderer
{
    /// <summary>
    /// Matrix in effect before the current list object, or null when none was set; EndObject
    /// restores it.
    /// </summary>
    private Transform2D _prevMatrix;

    public CdrListFillHandler()
    {
    }

    internal override void BeginObject(CdrRasterizer painter, CdrObject cdrObject)
    {
        if (!(cdrObject is CdrListObjects listObject))
        {
            return;
        }

        painter.GetOptions().SetPath(null);
        Transform2D matrix = CdrPathBuilder.CreateMatrix(listObject, painter);
        // The current matrix is cloned before it is changed in place, so the parent transform can
        // be restored; Append applies the object's matrix after it.
        if (painter.GetOptions().GetMatrix() != null)
        {
            _prevMatrix = painter.GetOptions().GetMatrix().Clone();
            painter.GetOptions().GetMatrix().Multiply(matrix, MatrixOrder.Append);
        }
        else
        {
            // Null here makes EndObject leave no matrix set, as it was before.
            _prevMatrix = null;
            painter.GetOptions().SetMatrix(matrix);
        }

        _initBrushAndOutline(listObject, painter);
    }

    internal override void EndObject(CdrRasterizer painter, CdrObject cdrObject)
    {
        painter.GetOptions().Reset();
        painter.SetFillStyle(null);
        painter.GetOptions().SetPen(null);
        painter.GetOptions().SetMatrix(_prevMatrix);
    }

    private void _initBrushAndOutline(CdrListObjects obj, CdrRasterizer painter)
    {
        if (obj == null)
        {
            return;
        }

        CdrFill fill = _getFill(obj, painter);
        if (fill != null)
        {
            // An opacity fill is blended only when a main fill was found; an id of 0 or one
            // missing from the document skips the blend.
            if (obj.OpacityFillId > 0 && painter.GetDocument().Fills.ContainsKey(obj.OpacityFillId))
            {
                CdrFill opacityFill = painter.GetDocument().Fills[obj.OpacityFillId];
                fill = FillBlender.BlendFills(fill, opacityFill, obj.Opacity);
            }

            painter.SetFillStyle(fill);
        }

        CdrOutline outline = _getOutline(obj, painter);
        if (outline != null)
        {
            // The matrix passed here already holds this object's transform, because BeginObject
            // set it before this call.
            PenStyle2 pen = CdrConversion.CreatePen(outline, painter.GetOptions().GetMatrix());
            // Path stroking is turned on only for line type 50 and off for every other outline.
            painter.GetOptions().SetShouldStrokePath(outline.LineType == 50);
            painter.GetOptions().SetPen(pen);
        }

        // For documents below version 400 the outline pen is replaced by a solid ColorFF000000
        // pen, even when no outline was found.
        if (painter.GetDocument().Version < 400)
        {
            painter.GetOptions().SetPen(new PenStyle2(ArgbColor.ColorFF000000));
        }

        // Opacity is scaled by 100 before the byte cast, so 0.5 becomes 50.
        painter.SetOpacity((byte)(obj.Opacity * 100d));
    }

    /// <summary>
    /// An explicit FillId wins over the style; null comes back when neither resolves, or when the
    /// style has no fill.
    /// </summary>
    private CdrFill _getFill(CdrListObjects obj, CdrRasterizer painter)
    {
        if (obj.FillId > 0 && painter.GetDocument().Fills.ContainsKey(obj.FillId))
        {
            return painter.GetDocument().Fills[obj.FillId];
        }

        if (obj.StyleId > 0 && painter.GetDocument().Styles.ContainsKey(obj.StyleId))
        {
            CdrStyle style = painter.GetDocument().Styles[obj.StyleId];
            if (style != null)
            {
                return style.Fill;
            }
        }

        return null;
    }

    private CdrOutline _getOutline(CdrListObjects obj, CdrRasterizer painter)
    {
        if (obj.OutLineId > 0 && painter.GetDocument().OutLines.ContainsKey(obj.OutLineId))
        {
            return painter.GetDocument().OutLines[obj.OutLineId];
        }

        if (obj.StyleId > 0 && painter.GetDocument().Styles.ContainsKey(obj.StyleId))
        {
            CdrStyle style = painter.GetDocument().Styles[obj.StyleId];
            if (style != null)
            {
                return style.OutLine;
            }
        }

        return null;
    }
}
