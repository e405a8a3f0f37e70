/// <summary>
/// Holds a border read from an argument set for one border type, plus a width read under a separate
/// key. ApplyTo copies the line style, line width and color onto a target only when the stored
/// border is visible. ApplyWidth sets the target's width only when the width is nonzero.
/// </summary>
internal sealed class BorderSpec {
    private readonly ZenbeMex.Border border;
    private readonly double width;

    internal BorderSpec(ArgumentSet arguments, ZenbeMex.BorderType borderType, string widthKey) {
        border = new ZenbeMex.Border();
        BorderReader.Read(arguments, borderType, border);
        width = arguments.GetDouble(widthKey);
    }

    internal void ApplyTo(ZenbeMex.Border target) {
        if (border.IsVisible) {
            target.LineStyle = border.LineStyle;
            target.LineWidth = border.LineWidth;
            target.SetColorValue(border.GetColorValue());
        }
    }

    internal void ApplyWidth(ZenbeMex.Border target) {
        if (HasWidth()) {
            target.SetWidth(width);
        }
    }

    internal bool IsVisible() {
        return border.IsVisible;
    }

    internal ZenbeMex.LineStyle GetLineStyle() {
        return border.LineStyle;
    }

    internal bool HasWidth() {
        return !MathUtil.IsZero(width);
    }

    internal double GetWidth() {
        // A width that MathUtil.IsZero treats as zero is returned as exactly 0, so tiny values are
        // normalized before callers see them.
        if (!HasWidth()) {
            return 0d;
        }
        return width;
    }
}
