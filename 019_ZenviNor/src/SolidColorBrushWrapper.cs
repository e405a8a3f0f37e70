/*
 * Wraps a SolidColorBrush as a tree node and converts it lazily. The fill brush is built from
 * HexColorValue's target once IsValidName accepts the brush's Color, and the opacity is read once
 * and cached.
 */
using System;
using ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO;

internal sealed class SolidColorBrushWrapper : TreeNode8
{
    private Brush3 brush;
    private SolidColorBrush solidColorBrush;
    /// <summary>
    /// NaN marks the opacity as not yet read, so a source opacity of NaN is re-read on every call.
    /// </summary>
    private double opacity = double.NaN;
    internal SolidColorBrushWrapper(SolidColorBrush solidColorBrush, TreeNode8 parent)
        : base(parent)
    {
        if (solidColorBrush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923398062));
        }
        this.solidColorBrush = solidColorBrush;
    }

    internal Brush3 GetBrush()
    {
        if (brush == null)
        {
            HexColorValue color = new HexColorValue();
            // If the colour is rejected, brush stays null, null is returned and the check runs
            // again on the next call.
            if (color.IsValidName(solidColorBrush.Color))
            {
                brush =
                    new SolidFill(color.GetTarget());
            }
        }
        return brush;
    }

    internal double GetOpacity()
    {
        if (double.IsNaN(opacity))
        {
            opacity = solidColorBrush.Opacity;
        }
        return opacity;
    }
}
