/*
 * Defines a hatch brush of kind Hatch that stores a hatch style with fore and back colours, set
 * through setters in the constructor.
 */
using System.Drawing.Drawing2D;

internal sealed partial class HatchBrushPattern : BrushBase
{
    private ArgbColor foreColor;

    private ArgbColor backColor;

    private HatchStyle hatchStyle;

    public HatchBrushPattern(HatchStyle hatchStyle, ArgbColor foreColor, ArgbColor backColor) : base(BrushKind.Hatch)
    {
        this.SetHatchStyle(hatchStyle);
        this.SetForeColor(foreColor);
        this.SetBackColor(backColor);
    }
}
