/*
 * Picks a FillBrush for PSD data by scanning resources in order and acting on the first that is a
 * ColorResourceBlock, GradientOverlayOptions or LabelRecord. Returns null when none matches or the
 * array is empty.
 */
using System;

[Label]
internal sealed class HandlerFactory3
{
    public static FillBrush CreateHandler(PsdHeader header, SelneNo.IColorPalette palette, ImageHeaderBase[] resources, LayerData layerData)
    {
        foreach (ImageHeaderBase resource in resources)
        {
            if (resource is ColorResourceBlock)
            {
               return new FillBrush(header, palette);
            }

            if (resource is GradientOverlayOptions)
            {
                return new FillBrush(header, palette);
            }

            if (resource is LabelRecord)
            {
                FillBrush fillBrush = new FillBrush(header, palette);
                // For a LabelRecord, the brush's ResolvePatternReference is also attached to
                // layerData's resources-changed event, so it stays subscribed after being
                // returned.
                layerData.RemoveResourcesChangedHandler(new EventHandler<ItemsEventArgs>(fillBrush.ResolvePatternReference));
                layerData.AddResourcesChangedHandler(new EventHandler<ItemsEventArgs>(fillBrush.ResolvePatternReference));
                return fillBrush;
            }
        }

        return null;
    }
}
