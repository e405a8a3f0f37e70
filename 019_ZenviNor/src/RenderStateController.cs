/*
 * Keeps the current drawing state in a DrawOptions object and writes each change to a
 * PayloadWriter6, skipping the write when the new value equals the cached one. ResetState must run
 * before anything else, because every other method reads drawOptions, which is null until then.
 * SaveState and RestoreState push and pop cloned snapshots, so they must be balanced. Transforms
 * are prepended into the options' matrix store, which ComputeBounds and TransformPoint then use to
 * map coordinates. SetHighlight also emits alpha states and sets the refresh flag that callers
 * read through IsRefreshPending.
 */
using System;
using System.Collections;

internal sealed class RenderStateController
{
    /// <summary>
    /// Set to true only by SetHighlight when a translucent colour is written, and never cleared in
    /// this class.
    /// </summary>
    private bool refreshPending = false;

    private readonly ConversionContext context;

    private DrawOptions drawOptions;

    /// <summary>
    /// Holds DrawOptions clones; popping an empty non-generic Stack throws
    /// InvalidOperationException, so an unmatched RestoreState fails.
    /// </summary>
    private readonly Stack stateStack = new Stack();

    internal RenderStateController(ConversionContext layoutIterator)
    {
        this.context = layoutIterator;
    }

    internal void ResetState()
    {
        this.drawOptions = new DrawOptions();
    }

    /// <summary>
    /// The pushed copy is a clone, so later setter calls cannot change the saved snapshot.
    /// </summary>
    internal void SaveState(PayloadWriter6 exporter)
    {
        exporter.WriteNullableString(ResourceStrings2.GetString(-923454853));
        this.stateStack.Push(this.drawOptions.Clone());
    }

    /// <summary>
    /// Replaces the live options with the snapshot pushed by the matching SaveState, discarding
    /// every change made since then.
    /// </summary>
    internal void RestoreState(PayloadWriter6 exporter)
    {
        exporter.WriteNullableString(ResourceStrings2.GetString(-923455209));
        this.drawOptions = (DrawOptions)this.stateStack.Pop();
    }

    /// <summary>
    /// When the scale factor is between 2 and 3999, the translation is split into count equal steps
    /// and then the linear part follows with zero offsets. For example, offsets (100, 50) with
    /// count 4 give four translations of (25, 12.5) and then the M11–M22 matrix. A null transform
    /// gives count 0 and takes the single-step branch.
    /// </summary>
    internal void DrawTiled(Transform2 transform, PayloadWriter6 exporter)
    {
        int count = transform != null ? PdfWriter.ComputeScaleFactor(transform.GetOffsetX(), transform.GetOffsetY()) : 0;
        if (count > 1 && count < 4000)
        {
            Transform2 vector = new Transform2();
            if (transform != null)
            {
                vector.Translate(transform.GetOffsetX() / count, transform.GetOffsetY() / count);
            }

            for (int i = 0; i < count; i++)
            {
                this.ApplyTransform(vector, exporter);
            }

            // transform is non-null here, because a null transform yields count 0.
            Transform2 linearPart = new Transform2(transform.GetM11(), transform.GetM12(), transform.GetM21(), transform.GetM22(), 0, 0);
            this.ApplyTransform(linearPart, exporter);
        }
        else
        {
            this.ApplyTransform(transform, exporter);
        }
    }

    /// <summary>
    /// Prepend order makes this transform act on points before the transforms already in the store.
    /// </summary>
    private void ApplyTransform(Transform2 transform, PayloadWriter6 exporter)
    {
        exporter.WriteArrayInfo(transform, ResourceStrings2.GetString(-923276871));
        this.drawOptions.GetStore().Multiply(transform, MatrixOrder.Prepend);
    }

    /// <summary>
    /// drawLine chooses the foreground (line) or background slot; nothing is written when that slot
    /// already holds lType.
    /// </summary>
    internal void SetActiveLayer(SortOrder lType, bool drawLine, PayloadWriter6 exporter)
    {
        if (drawLine)
        {
            if (lType == this.drawOptions.GetForeground())
            {
                return;
            }

            this.drawOptions.SetForeground(lType);
        }
        else
        {
            if (lType == this.drawOptions.GetBackground())
            {
                return;
            }

            this.drawOptions.SetBackground(lType);
        }

        exporter.WriteNamedValueWithPrefix(
            ResourceStrings2.GetString(-922786228),
            lType.GetLabel(),
            drawLine ? ResourceStrings2.GetString(-923662075) : ResourceStrings2.GetString(-922786211));
    }

    /// <summary>
    /// The colour is cached in StartCap for lines or EndCap for fills, with that slot marked
    /// Secondary; an unchanged pair returns early.
    /// </summary>
    internal void SetHighlight(ArgbColor3 color, bool lineApplyColor, PayloadWriter6 exporter)
    {
        float transparency;
        if (lineApplyColor)
        {
            if (this.drawOptions.GetForeground() == SortOrder.GetSecondary() && color == this.drawOptions.GetStartCap())
            {
                return;
            }

            this.drawOptions.SetForeground(SortOrder.GetSecondary());
            this.drawOptions.SetStartCap(color);
        }
        else
        {
            if (this.drawOptions.GetBackground() == SortOrder.GetSecondary() && color == this.drawOptions.GetEndCap())
            {
                return;
            }

            this.drawOptions.SetBackground(SortOrder.GetSecondary());
            this.drawOptions.SetEndCap(color);
        }

        // A translucent colour stores its alpha as a fraction, e.g. alpha 128 gives 128/255 ≈
        // 0.502, in LineWidth for lines or ScaleX for fills.
        if (color.Alpha() < 255)
        {
            AlphaGraphicsState pen = this.context.GetWriter().CreateAlphaState();
            transparency = color.Alpha() / 255f;
            if (lineApplyColor)
            {
                this.drawOptions.SetLineWidth(transparency);
            }
            else
            {
                this.drawOptions.SetScaleX(transparency);
            }

            // Both cached fractions go into the new state, so the channel not being changed keeps
            // its earlier alpha.
            pen.SetStrokeAlpha(this.drawOptions.GetLineWidth());
            pen.SetFillAlpha(this.drawOptions.GetScaleX());
            RenderStateController.WriteAlphaState(pen, exporter);
            this.refreshPending = true;
        }
        else if (this.NeedsScaling())
        {
            // Draw with full color
            AlphaGraphicsState pen = this.context.GetWriter().CreateAlphaState();
            // An opaque colour while an alpha is still below 1 resets only this channel to 1 and
            // writes a new state that carries both values.
            if (lineApplyColor)
            {
                this.drawOptions.SetLineWidth(1);
            }
            else
            {
                this.drawOptions.SetScaleX(1);
            }

            pen.SetStrokeAlpha(this.drawOptions.GetLineWidth());
            pen.SetFillAlpha(this.drawOptions.GetScaleX());
            RenderStateController.WriteAlphaState(pen, exporter);
        }

        // The colour is written after any alpha state it needs.
        exporter.WriteNamedValueWithPrefix(
            ResourceStrings2.GetString(-923333542),
            PdfWriter.FormatColor(color),
            lineApplyColor ? ResourceStrings2.GetString(-922786261) : ResourceStrings2.GetString(-922786268));
    }

    /// <summary>
    /// Exact floating-point equality decides whether the write is skipped.
    /// </summary>
    internal void SetRotation(double thickness, PayloadWriter6 exporter)
    {
        if (thickness == this.drawOptions.GetRotation())
        {
            return;
        }

        this.drawOptions.SetRotation(thickness);
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922786254), PdfWriter.FormatDouble(thickness));
    }

    /// <summary>
    /// A write happens when either the style or the size differs from the cached pair; both are
    /// then stored together.
    /// </summary>
    internal void SetLineStyle(TextStyleBase font, float fontStyle, PayloadWriter6 exporter)
    {
        if (font == this.drawOptions.GetTextStyle() && fontStyle == this.drawOptions.GetLineSpacing())
        {
            return;
        }

        this.drawOptions.SetTextStyle(font);
        this.drawOptions.SetLineSpacing(fontStyle);
        exporter.WriteNamedValueWithPrefix(ResourceStrings2.GetString(-922786299), font.GetLabel(), PdfWriter.FormatFloat(fontStyle));
    }

    /// <summary>
    /// The value is cached in the MaxLines slot and written as an integer.
    /// </summary>
    internal void SetCapStyle(int point, PayloadWriter6 exporter)
    {
        if (point == this.drawOptions.GetMaxLines())
        {
            return;
        }

        this.drawOptions.SetMaxLines(point);
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922786285), TextConversion.FormatInteger(point));
    }

    /// <summary>
    /// The value is cached in the Baseline slot.
    /// </summary>
    internal void SetOpacity(float height, PayloadWriter6 exporter)
    {
        if (height == this.drawOptions.GetBaseline())
        {
            return;
        }

        this.drawOptions.SetBaseline(height);
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922785818), PdfWriter.FormatFloat(height));
    }

    /// <summary>
    /// The value is cached in the ScaleY slot.
    /// </summary>
    internal void SetLineWidth(float width, PayloadWriter6 exporter)
    {
        if (width == this.drawOptions.GetScaleY())
        {
            return;
        }

        this.drawOptions.SetScaleY(width);
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922785815), PdfWriter.FormatFloat(width));
    }

    /// <summary>
    /// The value is cached in the TabStop slot.
    /// </summary>
    internal void SetFillMode(int hor, PayloadWriter6 exporter)
    {
        if (hor == this.drawOptions.GetTabStop())
        {
            return;
        }

        this.drawOptions.SetTabStop(hor);
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922785795), TextConversion.FormatInteger(hor));
    }

    /// <summary>
    /// The value is cached in the ColumnCount slot.
    /// </summary>
    internal void SetJoinMode(int ver, PayloadWriter6 exporter)
    {
        if (ver == this.drawOptions.GetColumnCount())
        {
            return;
        }

        this.drawOptions.SetColumnCount(ver);
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922785855), TextConversion.FormatInteger(ver));
    }

    /// <summary>
    /// The value is cached in the MiterLimit slot.
    /// </summary>
    internal void SetMiterLimit(float wScale, PayloadWriter6 exporter)
    {
        if (wScale == this.drawOptions.GetMiterLimit())
        {
            return;
        }

        this.drawOptions.SetMiterLimit(wScale);
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922785835), PdfWriter.FormatFloat(wScale));
    }

    /// <summary>
    /// Writes only the state's label under a fixed name, not the alpha values themselves.
    /// </summary>
    private static void WriteAlphaState(AlphaGraphicsState pen, PayloadWriter6 exporter)
    {
        exporter.WriteNamedValue(ResourceStrings2.GetString(-922785831), pen.GetLabel());
    }

    /// <summary>
    /// Only the top-left and bottom-right corners are mapped, and the result spans those two
    /// points. For example, (0,0)–(10,20) under an x-mirror maps to (0,0) and (-10,20), giving x
    /// -10, y 0, width 10, height 20. Under a rotation, the other two corners are not included.
    /// </summary>
    internal FloatRect ComputeBounds(FloatRect rect)
    {
        Vector3D2[] points = new[]
                           {
                               new Vector3D2(
                                   rect.GetLeft(), rect.GetTop()),
                               new Vector3D2(
                                   rect.GetRight(), rect.GetBottom())
                           };

        this.drawOptions.GetStore().TransformPoints(points);

        FloatRect result = new FloatRect(
            (float)Math.Min(points[0].GetX(), points[1].GetX()),
            (float)Math.Min(points[0].GetY(), points[1].GetY()),
            (float)Math.Abs(points[0].GetX() - points[1].GetX()),
            (float)Math.Abs(points[0].GetY() - points[1].GetY()));
        return result;
    }

    /// <summary>
    /// The point is wrapped in a one-element array because TransformPoints works on arrays.
    /// </summary>
    internal Vector3D2 TransformPoint(Vector3D2 point)
    {
        Vector3D2[] points = new[]
                           {
                               point
                           };

        this.drawOptions.GetStore().TransformPoints(points);
        Vector3D2 result = points[0];
        return result;
    }

    /// <summary>
    /// Returns the live options object, so changes made through it alter this controller's state
    /// and bypass the writer.
    /// </summary>
    internal DrawOptions GetViewState()
    {
        return this.drawOptions;
    }

    internal bool IsRefreshPending()
    {
        return this.refreshPending;
    }

    /// <summary>
    /// True while either the stroke or the fill alpha cached by SetHighlight is below 1.
    /// </summary>
    internal bool NeedsScaling()
    {
        if (this.drawOptions.GetLineWidth() < 1f)
        {
            return true;
        }

        return this.drawOptions.GetScaleX() < 1f;
    }
}
