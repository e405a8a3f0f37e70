/*
 * Transfers a PenSettings onto a StrokeRecorder. Apply first computes an effective line width,
 * then sets the miter limit, width, cap, join and paint. Last it sets either a dash offset and
 * pattern, or, for solid pens, a zero offset and an empty pattern so that earlier dashes do not
 * carry over.
 */
using System;
using ZenviNor;

internal sealed class ShapeStyleApplier {
    private readonly BrushConverter brushConverter;
    private readonly StrokeRecorder recorder;

    public ShapeStyleApplier(BrushConverter converter, StrokeRecorder strokeRecorder) {
        // Both collaborators are required; passing null for either throws ArgumentNullException at
        // construction.
        if (converter == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678655));
        }
        if (strokeRecorder == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678634));
        }
        brushConverter = converter;
        recorder = strokeRecorder;
    }

    public void Apply(PenSettings pen) {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678629));
        }
        float width = GetEffectiveWidth(pen);
        ApplyStroke(pen, width);
        ApplyDash(pen, width);
    }

    private static bool HasVisibleTransform(Transform2 transform) {
        // A null transform counts as not visible.
        return transform != null && MatrixHelper.HasVisibleExtent(transform);
    }

    private static float[] GetDashPattern(PenSettings pen, float width) {
        return DashPatterns.GetDashPattern(pen);
    }

    private float GetEffectiveWidth(PenSettings pen) {
        float minimum;
        // Without a visible transform the width is at least 1, so a 0.2 pen is drawn at 1.
        if (!HasVisibleTransform(recorder.GetBrush())) {
            return Math.Max(pen.GetWidth(), 1f);
        }
        // With a visible transform, the floor is the value TransformCoordinate returns for 1 under
        // the offset matrix built from the recorder's transform.
        minimum = MatrixHelper.TransformCoordinate(MatrixHelper.CreateOffsetMatrix(recorder.GetBrush()).aypa(), 1f);
        return Math.Max(pen.GetWidth(), minimum);
    }

    private void ApplyStroke(PenSettings pen, float width) {
        recorder.SetMiterLimit(pen.GetMiterLimit());
        recorder.SetLineWidth(width);
        recorder.SetLineCap(UnitConverter5.djwt(pen.GetStartCap()));
        recorder.SetLineJoin(UnitConverter5.djwu(pen.GetCustomEndCap()));
        recorder.SetPaint(brushConverter.ConvertBrush(pen.GetPath()));
    }

    private void ApplyDash(PenSettings pen, float width) {
        if (pen.GetDashStyle() == DashStyle.Solid) {
            ClearDash();
            return;
        }
        ApplyDashPattern(pen, width);
    }

    private void ApplyDashPattern(PenSettings pen, float width) {
        recorder.SetDashOffset(pen.GetAlignment());
        if (pen.GetDashStyle() != DashStyle.Solid) {
            recorder.SetDashPattern(GetDashPattern(pen, width));
        }
    }

    private void ClearDash() {
        recorder.SetDashOffset(0f);
        recorder.SetDashPattern(new float[0]);
    }
}
