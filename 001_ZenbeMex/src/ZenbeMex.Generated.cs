/// <summary>
/// Lays out a math fraction whose numerator and denominator are collected into two inner containers
/// by LayoutChild, which must see every child before LayoutContent runs. LayoutContent picks a
/// layout from the bar style: a slanted slash in a two-row grid, an inline slash in one row, or a
/// stacked frame with or without a bar, then adds spacing if required. A stacked fraction with a
/// bar inside a reduced-size fraction part switches to a compact path that positions parts from
/// math constants. Bars and slashes are drawn as line shapes whose stroke width is the bar
/// thickness, and shifts, baselines and gaps are derived as fractions of the font size.
/// </summary>
internal sealed class FractionLayout : LayoutItem2 {
    private readonly LayoutItem2 numerator;
    private readonly LayoutItem2 denominator;
    private readonly float scaleFactor;
    private readonly float ownScale;
    /// <summary>
    /// Cleared only for the NoBar style; it then suppresses drawing and changes denominator
    /// adjustment and the compact choice.
    /// </summary>
    private bool hasBar = true;
    internal FractionLayout(MathContext context, ZenbeMex.Math.OfficeMath math) : base(context, math) {
        // scaleFactor comes from the parent and ownScale from this item; both are fixed at
        // construction and used by ScaleParts and the compact offsets.
        scaleFactor = LayoutAdjuster.GetScale(GetParent());
        ownScale = LayoutAdjuster.GetScale(this);
        numerator = new LayoutItem2(context, math, false);
        denominator = new LayoutItem2(context, math, false);
    }
    /// <summary>
    /// An ancestor of any of these types, together with reduced size, makes this fraction count as
    /// nested.
    /// </summary>
    private static readonly ZenbeMex.Math.MathObjectType[] FractionPartTypes = new ZenbeMex.Math.MathObjectType[]{ZenbeMex.Math.MathObjectType.Numerator, ZenbeMex.Math.MathObjectType.Denominator, ZenbeMex.Math.MathObjectType.SuperscriptPart, ZenbeMex.Math.MathObjectType.SubscriptPart};
    internal override void LayoutChild(LayoutItem2 child) {
        // Denominators go to the denominator container and numerators to the numerator container;
        // any other object type throws ArgumentException.
        ZenbeMex.Math.MathObjectType type = child.GetOfficeMath().GetObjectInfo().GetObjectType();
        if (type != ZenbeMex.Math.MathObjectType.Denominator) {
            if (type == ZenbeMex.Math.MathObjectType.Numerator) {
                numerator.LayoutChild(child);
                return;
            }
        } else {
            denominator.LayoutChild(child);
            return;
        }
        throw new System.ArgumentException(StringTable2.Lookup(-2076761695));
    }
    protected override void LayoutContent() {
        // Bar and unknown styles share the stacked path; NoBar clears hasBar before calling it so
        // drawing is skipped.
        switch (GetFractionMatcher().GetFraction()) {
        case BarStyle.Skewed:
            LayoutSkewed();
            break;
        case BarStyle.Linear:
            LayoutLinear();
            break;
        case BarStyle.NoBar:
            hasBar = false;
            LayoutStacked();
            break;
        case BarStyle.Bar:
        default:
            LayoutStacked();
            break;
        }
        if (HasSpacing()) {
            LayoutAdjuster.ApplySpacing(this);
        }
    }
    protected override void ShiftBefore() {
        // No outer space is added when shifting is suppressed or the fraction sits inside a linear
        // layout.
        if (IsShiftSuppressed() || LayoutAdjuster.IsInLinear(this)) {
            return;
        }
        LayoutAdjuster.AddSpaceBefore(this);
    }
    protected override void ShiftAfter() {
        if (IsShiftSuppressed() || LayoutAdjuster.IsInLinear(this)) {
            return;
        }
        LayoutAdjuster.AddSpaceAfter(this);
    }
    private void LayoutStacked() {
        LayoutFrame frame = new LayoutFrame(GetContext(), GetOfficeMath());
        base.LayoutChild(frame);
        frame.LayoutChild(numerator);
        frame.LayoutChild(denominator);
        // A nested fraction with a bar takes the compact path with a zero frame gap; a nested one
        // without a bar continues with the normal stacked steps.
        if (IsNestedInFractionPart() && hasBar) {
            frame.SetGap(0f);
            LayoutCompact();
            return;
        }
        SetFrameGap(frame);
        float axisHeight = GetMetrics().GetAxisHeight();
        float descent = GetMetrics().GetDescent();
        LayoutAdjuster.SetMinExtents(numerator, GetMathAxis() + axisHeight, 0f);
        // Example: math axis 5, descent 3 and font size 10 give denominator ascent 10 - 3 - 0.6 =
        // 6.4 and descent 1.4.
        float denominatorAscent = GetMathAxis() * 2f - descent - GetFontSize() * 0.06f;
        float denominatorDescent = denominatorAscent - GetMathAxis();
        LayoutAdjuster.SetMinExtents(denominator, denominatorAscent, denominatorDescent);
        // Both parts are measured before scaling and adjusting, since those steps read part
        // heights.
        numerator.Measure();
        denominator.Measure();
        ScaleParts();
        AdjustNumerator();
        AdjustDenominator();
        base.LayoutContent();
        // The baseline and bar both use the frame gap chosen by SetFrameGap.
        SetBaseline(frame.GetGap());
        DrawFractionBar(frame.GetGap());
    }
    private void LayoutCompact() {
        numerator.Measure();
        denominator.Measure();
        ScaleParts();
        float gap, numeratorShift, denominatorShift, scaledGap, clearance;
        float numeratorBase = numerator.Baseline + numerator.GetXHeight() * scaleFactor;
        float numeratorAbove = numerator.GetHeight() - numeratorBase;
        gap = MathConstants.Get(585, GetFontSize());
        scaledGap = gap * scaleFactor;
        // The lower bound for both shifts is the same constant used for the bar thickness.
        // Example: clearance 2, bar 1, scaled gap 0.5 and numerator above height 3 give 2 + 0.5 -
        // 0.5 - 3 = -1, raised to the minimum.
        float minShift = MathConstants.Get(133, GetFontSize());
        clearance = MathConstants.Get(1030, GetFontSize());
        numeratorShift = clearance + GetBarThickness() / 2f - scaledGap - numeratorAbove;
        numeratorShift = System.Math.Max(minShift, numeratorShift);
        LayoutAdjuster.ShiftUp(numerator, numeratorShift);
        float denominatorTop = denominator.Baseline + gap;
        denominatorShift = scaledGap + GetBarThickness() / 2f + clearance - denominatorTop;
        denominatorShift = System.Math.Max(minShift, denominatorShift);
        LayoutAdjuster.ShiftDown(denominator, denominatorShift);
        base.LayoutContent();
        Baseline = numerator.GetHeight() - GetMathAxis() + gap - GetBarThickness();
        // A negative gap puts the bar at numerator height minus half a bar thickness.
        DrawFractionBar(-GetBarThickness());
    }
    private void ScaleParts() {
        // Parts are scaled only for nested fractions; others keep their measured size.
        if (!IsNestedInFractionPart()) {
            return;
        }
        numerator.Scale(ownScale, scaleFactor);
        denominator.Scale(ownScale, scaleFactor);
    }
    private void DrawFractionBar(float gap) {
        if (!hasBar) {
            return;
        }
        float extra = LayoutAdjuster.HasExtraGap(this) ? GetFontSize() * 0.01f : 0f;
        // The bar spans the full width at numerator height plus half the gap, plus 1% of the font
        // size when an extra gap applies. Example: numerator height 12 and gap 3.4 give 13.7.
        float barY = numerator.GetHeight() + gap * 0.5f + extra;
        float barEnd = GetWidth();
        float barEndY = barY;
        AddLine(0f, barY, barEnd, barEndY);
    }
    private void SetBaseline(float gap) {
        Baseline = numerator.GetHeight();
        float offset = GetFontSize() * (LayoutAdjuster.IsTightBaseline(this) ? -0.006f : 0.087f);
        // Nested fractions lift the baseline by 10% of the scaled font size; others add half the
        // gap and subtract the offset. Example: height 12, gap 3.4, font 10, not tight: 12 + 1.7 -
        // 0.87 = 12.83.
        Baseline = Baseline + (IsNestedInFractionPart() ? -GetFontSize() * scaleFactor * 0.1f : gap * 0.5f - offset);
    }
    private void SetFrameGap(LayoutFrame frame) {
        // Checks run in order, so nesting wins over inline mode, and inline fractions get zero
        // only when neither applies; the default gap is 34% of the font size.
        if (IsNestedInFractionPart()) {
            frame.SetGap(GetFontSize() * 0.14f);
            return;
        }
        if (IsInlineMode()) {
            frame.SetGap(GetFontSize() * 0.1f);
            return;
        }
        if (LayoutAdjuster.IsInlineFraction(this)) {
            frame.SetGap(0f);
            return;
        }
        frame.SetGap(GetFontSize() * 0.34f);
    }
    private void AdjustNumerator() {
        float factor = 0f;
        // The first child of the numerator is read directly, so the numerator must hold at least
        // one child here.
        float firstHeight = numerator.GetChildren()[0].GetHeight() - numerator.GetChildren()[0].Baseline;
        // A tall numerator whose first child rises more than 1.5 x-heights is lowered slightly; an
        // un-nested or short numerator is raised by 7.4%; a nested, neither-short-nor-tall one
        // stays.
        if (IsTall(numerator) && firstHeight > GetXHeight() * 1.5f) {
            factor = -0.01f;
        } else if (!IsNestedInFractionPart() || IsShort(numerator)) {
            factor = 0.074f;
        }
        float shift = GetFontSize() * factor;
        LayoutAdjuster.ShiftUp(numerator, shift);
    }
    private void AdjustDenominator() {
        float factor = 0.06f;
        if (IsTall(denominator)) {
            factor = -0.03f;
        } else if (IsNestedInFractionPart()) {
            // Nested factors: short with bar 0.17, short without bar -0.07, otherwise 0.13 with
            // bar and 0.025 without; a tall denominator always gets -0.03.
            factor = IsShort(denominator) ? hasBar ? 0.17f : -0.07f : hasBar ? 0.13f : 0.025f;
        } else if (LayoutAdjuster.IsInlineFraction(this) && !IsReducedSize()) {
            factor = 0.08f;
        }
        float shift = factor * GetFontSize();
        LayoutAdjuster.ShiftDown(denominator, shift);
    }
    private bool IsTall(LayoutItem2 item) {
        // Inline fractions are never tall; others are tall above 1.05 times the parent's line
        // height.
        if (LayoutAdjuster.IsInlineFraction(this)) {
            return false;
        }
        return MathUtil.IsGreater(item.GetHeight(), GetParentMetrics().GetLineHeight() * 1.05f);
    }
    private bool IsShort(LayoutItem2 item) {
        // A nested part is compared with the parent's line height scaled by scaleFactor, others
        // with the full line height.
        return MathUtil.IsLessOrEqual(item.GetHeight(), GetParentMetrics().GetLineHeight() * (IsNestedInFractionPart() ? scaleFactor : 1f));
    }
    private bool IsNestedInFractionPart() {
        return IsReducedSize() && this.HasAncestorOfType(FractionPartTypes);
    }
    private void LayoutSkewed() {
        // Numerator sits top-left and denominator bottom-right in a two-column grid, with empty
        // items filling the other cells.
        float spacing = GetFont().GetSize() * 0.21f;
        LayoutSettings grid = new LayoutSettings(GetContext(), GetOfficeMath(), 2);
        grid.SetGap(GetBarThickness());
        grid.SetSpacing(spacing);
        base.LayoutChild(grid);
        LayoutPass firstRow = new LayoutPass(GetContext(), grid, GetOfficeMath());
        grid.LayoutChild(firstRow);
        LayoutPass secondRow = new LayoutPass(GetContext(), grid, GetOfficeMath());
        grid.LayoutChild(secondRow);
        firstRow.LayoutChild(numerator);
        firstRow.LayoutChild(new LayoutItem2(GetContext(), GetOfficeMath()));
        secondRow.LayoutChild(new LayoutItem2(GetContext(), GetOfficeMath()));
        secondRow.LayoutChild(denominator);
        base.LayoutContent();
        Baseline = numerator.GetHeight();
        // The slash is the line of slope -8/3 through the point at the numerator's right edge plus
        // half the spacing at the baseline; the ends are solved for x from their y values.
        // Example: baseline 10, width 6, spacing 2 give intercept 10 + 7 * 8/3 = 28.67.
        float intercept = Baseline - (numerator.GetWidth() + spacing / 2f) * -2.6666667f;
        float startY = numerator.GetHeight() + GetBarThickness() + denominator.GetHeight() * 5f / 6f;
        float endY = numerator.GetHeight() / 6f;
        float startX = (startY - intercept) / -2.6666667f;
        float endX = (endY - intercept) / -2.6666667f;
        AddLine(startX, startY, endX, endY);
    }
    private void LayoutLinear() {
        LayoutAdjuster.SetMinExtents(numerator, GetMetrics().GetLineHeight(), GetMathAxis());
        LayoutAdjuster.SetMinExtents(denominator, GetMetrics().GetLineHeight(), GetMathAxis());
        LayoutSettings grid = new LayoutSettings(GetContext(), GetOfficeMath(), 2);
        base.LayoutChild(grid);
        LayoutPass row = new LayoutPass(GetContext(), grid, GetOfficeMath());
        grid.LayoutChild(row);
        row.LayoutChild(numerator);
        row.LayoutChild(denominator);
        numerator.Measure();
        denominator.Measure();
        float numeratorBaseline = numerator.Baseline;
        float slashStart, slashEnd, inset;
        System.Drawing.RectangleF bounds = denominator.GetBounds();
        // The slash starts at 7/8 of the combined numerator baseline and denominator depth, and
        // its end height is clamped to 0 or more.
        float startY = (numeratorBaseline + bounds.Height - denominator.Baseline) * 7f / 8f;
        float endY = System.Math.Max(0f, denominator.Baseline - numerator.Baseline);
        bounds = numerator.GetBounds();
        slashStart = bounds.Width;
        slashEnd = slashStart + GetFont().GetSize() * 0.29f;
        // The column spacing equals the slash's horizontal room, 29% of the font size, and the
        // slash is inset by 4% at both ends.
        grid.SetSpacing(slashEnd - slashStart);
        base.LayoutContent();
        Baseline = numerator.Baseline;
        inset = GetFont().GetSize() * 0.04f;
        AddLine(slashStart + inset, startY, slashEnd - inset, endY);
    }
    private void AddLine(float startX, float startY, float endX, float endY) {
        DrawingShape line = new DrawingShape();
        // Every line uses the item's color and the bar thickness as stroke width.
        line.SetStroke(new NodeWriter2((FillSource2)new SolidFill(GetColor()), GetBarThickness()));
        PathFigure figure = PathFigure.CreateLine(new System.Drawing.PointF(startX, startY), new System.Drawing.PointF(endX, endY));
        line.GetPath().GetFigures().Add(figure);
        GetDrawing().Add((Drawable)line);
    }
    internal override bool CanBreak() {
        // A fraction is never split across a line break.
        return false;
    }
    private FractionMatcher GetFractionMatcher() {
        // The object info is cast to FractionMatcher to read the bar style, so it must be of that
        // type here.
        return (FractionMatcher)(object)GetOfficeMath().GetObjectInfo();
    }
    private float GetBarThickness() {
        return MathConstants.Get(133, GetFontSize());
    }
}
