/*
 * Tracks the current graphics state while drawing commands are written to an ImageDataWriter2, so
 * each setter writes its command only when the value differs from the cached one. The state is a
 * StrokeStyle that ResetState creates. SaveState and RestoreState write a label and push or pop
 * the state on a stack. Transforms are both written out and multiplied into the state's path
 * matrix, so TransformPoint and TransformRectangle map later coordinates. A color with alpha below
 * 255 also writes an extended graphics state taken from the owning context's primary resource.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RenderStateWriter
{
    /// <summary>
    /// Set once any color with alpha below 255 is written, and never cleared by this class.
    /// </summary>
    private bool hasAlphaLayer;
    private readonly RenderContext3 context;
    private StrokeStyle state;
    private readonly Stack stateStack = new Stack();

    internal RenderStateWriter(RenderContext3 owner)
    {
        context = owner;
    }

    /// <summary>
    /// Must run before any other member that reads state, because the field starts as null.
    /// </summary>
    internal void ResetState()
    {
        state = new StrokeStyle();
    }

    internal void SaveState(ImageDataWriter2 image)
    {
        image.WriteLabel(StringTable.GetString(1523047118));
        stateStack.Push(state.Clone());
    }

    /// <summary>
    /// The popped object replaces the whole current state. Stack.Pop throws
    /// InvalidOperationException when RestoreState is called more times than SaveState.
    /// </summary>
    internal void RestoreState(ImageDataWriter2 image)
    {
        image.WriteLabel(StringTable.GetString(1523047366));
        state = (StrokeStyle) stateStack.Pop();
    }

    internal void ApplyTransformTiled(Transform2D transform, ImageDataWriter2 image)
    {
        // The translation is split into num equal steps, each written and applied in turn,
        // followed by the linear part with zero offsets. For example, an offset of (300, 0) with
        // num 3 writes three translations of (100, 0) and then the scale and shear matrix.
        int num = transform != null ? PostScriptWriter.CalculateChunkCount(transform.OffsetX, transform.OffsetY) : 0;
        if (num > 1)
        {
            Transform2D step = new Transform2D();
            if (transform != null)
            {
                step.Translate(transform.OffsetX / num, transform.OffsetY / num);
                for (int index = 0; index < num; ++index)
                    ApplyTransform(step, image);
                Transform2D linear = new Transform2D(transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, 0.0f, 0.0f);
                ApplyTransform(linear, image);
                return;
            }
        }
        else
            ApplyTransform(transform, image);
    }

    private void ApplyTransform(Transform2D transform, ImageDataWriter2 image)
    {
        image.WriteNamedValue(transform, StringTable.GetString(1522925908));
        state.GetPath().Multiply(transform, MatrixOrder.Prepend);
    }

    /// <summary>
    /// PaintSource instances are shared singletons, so reference equality is enough to skip a
    /// repeated brush.
    /// </summary>
    internal void SetPaint(PaintSource brushType, bool isFillBrush, ImageDataWriter2 image)
    {
        if (isFillBrush)
        {
            if (brushType == state.GetFillBrush())
                return;
            state.SetFillBrush(brushType);
        }
        else
        {
            if (brushType == state.GetStrokeBrush())
                return;
            state.SetStrokeBrush(brushType);
        }
        image.WriteLabelValues(StringTable.GetString(1522555608), brushType.GetKey(), isFillBrush ? StringTable.GetString(1523034589) : StringTable.GetString(1522555593));
    }

    internal void SetColor(ArgbColor color, bool isFillColor, ImageDataWriter2 image)
    {
        if (isFillColor)
        {
            // A color counts as unchanged only if the pattern paint is already selected and the
            // cached color matches. Otherwise the paint is switched to pattern and the color is
            // cached.
            if (state.GetFillBrush() == PaintSource.GetPattern() && color == state.GetStartCap())
                return;
            state.SetFillBrush(PaintSource.GetPattern());
            state.SetStartCap(color);
        }
        else
        {
            if (state.GetStrokeBrush() == PaintSource.GetPattern() && color == state.GetEndCap())
                return;
            state.SetStrokeBrush(PaintSource.GetPattern());
            state.SetEndCap(color);
        }
        // The fill alpha is cached in the stroke-width slot and the stroke alpha in the scale-x
        // slot. Both are copied into the extended state. For example, alpha 128 stores 128 / 255,
        // about 0.502.
        if (color.GetAlpha() < 255)
        {
            ExtGraphicsState graphicsState = context.GetPrimaryResource().cjac();
            float alpha = color.GetAlpha() / 255f;
            if (isFillColor)
                state.SetStrokeWidth(alpha);
            else
                state.SetScaleX(alpha);
            graphicsState.SetYScale(state.GetScaleX());
            graphicsState.SetXScale(state.GetStrokeWidth());
            WriteExtGraphicsState(graphicsState, image);
            hasAlphaLayer = true;
        }
        else if (NeedsScaling())
        {
            ExtGraphicsState graphicsState = context.GetPrimaryResource().cjac();
            if (isFillColor)
                state.SetStrokeWidth(1f);
            else
                state.SetScaleX(1f);
            graphicsState.SetYScale(state.GetScaleX());
            graphicsState.SetXScale(state.GetStrokeWidth());
            WriteExtGraphicsState(graphicsState, image);
        }
        image.WriteLabelValues(StringTable.GetString(1522931826), PostScriptWriter.ColorToText(color), isFillColor ? StringTable.GetString(1522555579) : StringTable.GetString(1522555568));
    }

    internal void SetLineWidth(float lineThickness, ImageDataWriter2 image)
    {
        // The cached value is kept in the state's dash-offset slot. Equal values write nothing.
        if (lineThickness == state.GetDashOffset())
            return;
        state.SetDashOffset(lineThickness);
        image.WriteLabelValue(StringTable.GetString(1522555554), PostScriptWriter.FormatFloat(lineThickness));
    }

    internal void SetFont(FontFaceBase font, float fontSize, ImageDataWriter2 image)
    {
        // Both the font reference and the size must match for the command to be skipped.
        if (font == state.GetDash() && fontSize == state.GetFlatness())
            return;
        state.SetDash(font);
        state.SetFlatness(fontSize);
        image.WriteLabelValues(StringTable.GetString(1522555537), font.ayyj(), PostScriptWriter.FormatFloat(fontSize));
    }

    internal void SetLineJoin(int lineJoin, ImageDataWriter2 image)
    {
        if (lineJoin == state.GetLineJoin())
            return;
        state.SetLineJoin(lineJoin);
        image.WriteLabelValue(StringTable.GetString(1522555523), HexEncoder.bsut(lineJoin));
    }

    internal void SetDashScale(float scale, ImageDataWriter2 image)
    {
        if (scale == state.GetSmoothness())
            return;
        state.SetSmoothness(scale);
        image.WriteLabelValue(StringTable.GetString(1522554230), PostScriptWriter.FormatFloat(scale));
    }

    internal void SetMiterLimit(float miterLimit, ImageDataWriter2 image)
    {
        if (miterLimit == state.GetOpacity())
            return;
        state.SetOpacity(miterLimit);
        image.WriteLabelValue(StringTable.GetString(1522554213), PostScriptWriter.FormatFloat(miterLimit));
    }

    internal void SetStartCap(int startCap, ImageDataWriter2 image)
    {
        if (startCap == state.GetSegments())
            return;
        state.SetSegments(startCap);
        image.WriteLabelValue(StringTable.GetString(1522554217), HexEncoder.bsut(startCap));
    }

    internal void SetEndCap(int endCap, ImageDataWriter2 image)
    {
        if (endCap == state.GetRepeatCount())
            return;
        state.SetRepeatCount(endCap);
        image.WriteLabelValue(StringTable.GetString(1522554205), HexEncoder.bsut(endCap));
    }

    internal void SetFlatness(float flatness, ImageDataWriter2 image)
    {
        if (flatness == state.GetMiterLimit())
            return;
        state.SetMiterLimit(flatness);
        image.WriteLabelValue(StringTable.GetString(1522554177), PostScriptWriter.FormatFloat(flatness));
    }

    private static void WriteExtGraphicsState(ExtGraphicsState graphicsState, ImageDataWriter2 image)
    {
        image.WriteLabelValue(StringTable.GetString(1522554165), graphicsState.ayyj());
    }

    /// <summary>
    /// Only the top-left and bottom-right corners are mapped. The result is rebuilt from their
    /// minimum and absolute differences, so a mirrored rectangle still gets a positive size. For
    /// example, (0,0) and (-10,5) give X -10, Y 0, width 10, height 5.
    /// </summary>
    internal RectangleF TransformRectangle(RectangleF rec)
    {
        PointF[] pts = new PointF[2]
        {
            new PointF(rec.Left, rec.Top),
            new PointF(rec.Right, rec.Bottom)
        };
        state.GetPath().TransformPoints(pts);
        return new RectangleF(Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y), Math.Abs(pts[0].X - pts[1].X), Math.Abs(pts[0].Y - pts[1].Y));
    }

    internal PointF TransformPoint(PointF point)
    {
        PointF[] pts = new PointF[1]{ point };
        state.GetPath().TransformPoints(pts);
        return pts[0];
    }

    internal StrokeStyle CurrentState()
    {
        return state;
    }

    internal bool HasAlphaLayer()
    {
        return hasAlphaLayer;
    }

    /// <summary>
    /// True while either cached alpha is below 1, meaning a later opaque color must write a reset
    /// graphics state.
    /// </summary>
    internal bool NeedsScaling()
    {
        return state.GetStrokeWidth() < 1f || state.GetScaleX() < 1f;
    }
}
