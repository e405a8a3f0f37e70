/*
 * Describes a hatch brush whose style, foreground and background colour sit in three serialized
 * fields. The constructor gives the base the Hatch brush type and then routes all three values
 * through the setters, so the null checks on both colours also apply at construction.
 */
using System;

[Configuration(FormatKind.Binary)]
internal sealed class HatchBrush2 : BrushBase
{
    [DefaultConstructor]
    public HatchBrush2(System.Drawing.Drawing2D.HatchStyle hatchStyle, ArgbColor foreColor, ArgbColor backColor) : base(Aspose.Drawing.DrBrushType.Hatch)
    {
        SetHatchStyle(hatchStyle);
        SetForeBrush(foreColor);
        SetBackBrush(backColor);
    }

    public System.Drawing.Drawing2D.HatchStyle GetHatchStyle()
    {
        return this.hatchStyle;
    }

    /// <summary>
    /// No range check is made, so any HatchStyle value, including an undefined cast number, is
    /// stored.
    /// </summary>
    public void SetHatchStyle(System.Drawing.Drawing2D.HatchStyle value)
    {
        this.hatchStyle = value;
    }

    public ArgbColor GetForeBrush()
    {
        return this.foreColor;
    }

    public void SetForeBrush(ArgbColor value)
    {
        // Null colours are refused here and in the constructor, which calls this setter.
        if (value == null)
        {
            throw new ArgumentNullException("foreColor");
        }

        this.foreColor = value;
    }

    public ArgbColor GetBackBrush()
    {
        return this.backColor;
    }

    public void SetBackBrush(ArgbColor value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("backGroundColor");
        }

        this.backColor = value;
    }

    [Serialized]
    private ArgbColor backColor;

    [Serialized]
    private ArgbColor foreColor;

    [Serialized]
    private System.Drawing.Drawing2D.HatchStyle hatchStyle;
}
