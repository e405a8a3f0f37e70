/*
 * Wraps a fixed-page Brush as a tree node and converts it on demand into a Brush3. ResolveBrush
 * builds the result once and caches it. It picks a solid or linear-gradient converter from the
 * runtime type of the brush item and passes itself as the parent. Any other item type leaves the
 * result null, so the conversion is tried again on every call.
 */
using System;
using ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO;

internal sealed class BrushWrapper : TreeNode8
{
    private Brush3 resolvedBrush;
    private Brush source;

    internal BrushWrapper(Brush brush, TreeNode8 parent)
        : base(parent)
    {
        // Rejecting null here lets ResolveBrush read source.Item without checking it.
        if (brush == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923397936));
        }

        source = brush;
    }

    internal Brush3 ResolveBrush()
    {
        if (resolvedBrush == null)
        {
            if (source.Item is SolidColorBrush)
            {
                SolidColorBrushWrapper solidWrapper = new SolidColorBrushWrapper((SolidColorBrush)source.Item, this);
                resolvedBrush = solidWrapper.GetBrush();
            }
            else if (source.Item is LinearGradientBrush)
            {
                LinearGradientBrushBuilder gradientBuilder = new LinearGradientBrushBuilder((LinearGradientBrush)source.Item, this);
                resolvedBrush = gradientBuilder.CreateBrush();
            }
        }

        return resolvedBrush;
    }
}
