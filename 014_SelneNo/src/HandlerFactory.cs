/*
 * Picks a fill layer for a set of resource records. The first record that is a ColorDescriptor,
 * GradientOverlayEffect or PatternFillRecord decides the result, and all later records are
 * ignored.
 */
using SelneNo;

[Tag]
internal sealed class HandlerFactory
{

    #region Methods

    public static FillLayer CreateHandler(PsdHeader block, IColorPalette palette, ResourceBase[] records, PsdLayerInfo colorPalette)
    {
        foreach (ResourceBase record in records)
        {
            if (record is ColorDescriptor)
            {
                return new FillLayer(block, palette)
                ;
            }

            if (record is GradientOverlayEffect)
            {
                return new FillLayer(block, palette);
            }
            
            // Only the pattern case wires the new layer's LinkPatternById to colorPalette's
            // GlobalResourcesChanged event.
            if (record is PatternFillRecord)
            {
                var factory = new FillLayer(block, palette);
                colorPalette.GlobalResourcesChanged -= factory.LinkPatternById;
                colorPalette.GlobalResourcesChanged += factory.LinkPatternById;
                return factory;
            }
        }

        // An empty array, or one with no matching record type, yields null.
        return null;
    }
    #endregion
}
