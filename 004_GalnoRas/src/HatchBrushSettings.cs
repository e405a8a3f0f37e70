/*
 * Holds the hatch pattern and the background and foreground colours of a hatch brush, rejecting a
 * null colour whenever one is set. ApplyTransform replaces both colours with their transformed
 * values, background first, and leaves the pattern unchanged.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class HatchBrushSettings : Brush2
{
    private ArgbColor3 foreBrush;
    private ArgbColor3 backBrush;
    private HatchStyle hatchStyle;

    /// <summary>
    /// The colours pass through the setters, so a null colour makes construction throw
    /// ArgumentNullException.
    /// </summary>
    public HatchBrushSettings(HatchStyle hatchStyle, ArgbColor3 backBrush, ArgbColor3 foreBrush)
        : base(BrushKind.Hatch)
    {
        SetHatchStyle(hatchStyle);
        SetBackBrush(backBrush);
        SetForeBrush(foreBrush);
    }

    public HatchStyle GetHatchStyle()
    {
        return hatchStyle;
    }

    public void SetHatchStyle(HatchStyle value)
    {
        hatchStyle = value;
    }

    public ArgbColor3 GetBackBrush()
    {
        return backBrush;
    }

    public void SetBackBrush(ArgbColor3 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        backBrush = value;
    }

    public ArgbColor3 GetForeBrush()
    {
        return foreBrush;
    }

    public void SetForeBrush(ArgbColor3 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        foreBrush = value;
    }

    public override void ApplyTransform(IBinaryTransform transform)
    {
        // The transformed colours are assigned to the fields directly rather than through the
        // setters.
        backBrush = transform.Transform(backBrush);
        foreBrush = transform.Transform(foreBrush);
    }
}
