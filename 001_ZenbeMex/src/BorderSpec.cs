/*
 * Reads a border's style and a separate width from a property bag once, at construction, and then
 * copies them onto other Border objects. Style is copied only when the captured border is visible.
 * Width is copied only when HasWidth holds, which is when MathUtil.efpt rejects the stored value.
 */
using ZenbeMex;

internal sealed class BorderSpec
{
    private readonly Border border;
    private readonly double width;

    internal BorderSpec(PropertyBag5 properties, BorderType borderType, string widthKey)
    {
        this.border = new Border();
        BorderHelper.SetBorder(properties, borderType, this.border);
        this.width = properties.fbdz(widthKey);
    }

    internal void ApplyStyleTo(Border target)
    {
        if (!this.border.IsVisible)
            return;
        target.LineStyle = this.border.LineStyle;
        target.LineWidth = this.border.LineWidth;
        target.fcjg(this.border.fcjl());
    }

    internal void ApplyWidthTo(Border target)
    {
        if (!this.HasWidth())
            return;
        target.fcjp(this.width);
    }

    internal bool HasVisibleBorder() => this.border.IsVisible;

    internal LineStyle GetLineStyle() => this.border.LineStyle;

    internal bool HasWidth() => !MathUtil.efpt(this.width);

    /// <summary>
    /// Returns 0.0 instead of the stored value whenever HasWidth is false.
    /// </summary>
    internal double GetWidth() => !this.HasWidth() ? 0.0 : this.width;
}
