[Label]
internal sealed partial class PsdLayerFactory
{
    public PsdLayerFactory()
    {}

    /// <summary>
    /// Builds the layer effect named by the source handler's caqt string, adds it to the layer's
    /// effect list and returns it. A null source or an unmatched name returns null and leaves the
    /// layer unchanged.
    /// </summary>
    public static IBitmapRenderer CreateLayer(WmfObjectBase source, PsdLayer2 layer)
    {
        if (source == null)
        {
            return null;
        }
        // Each branch compares against one StringTable entry and creates a different effect type
        // from the same source. The first match wins, and later names are not checked.
        if (source.GetHandler().caqt().Equals(StringTable.GetString(1522721160)))
        {
            PatternOverlayEffect2 patternOverlay = new PatternOverlayEffect2(source);
            layer.IsVisible = true;
            if (!layer.IsVisible)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522720890));
            }
            // The returned object is the same instance added to the layer, so changes made through
            // it appear in the layer's effects. Every branch sets the layer visible before adding.
            layer.GetEffects().Add((IBitmapRenderer)patternOverlay);
            return patternOverlay;
        }
        else if (source.GetHandler().caqt().Equals(StringTable.GetString(1522722664)))
        {
            DropShadowEffect dropShadow = new DropShadowEffect(source);
            layer.IsVisible = true;
            if (!layer.IsVisible)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522720822));
            }
            layer.GetEffects().Add((IBitmapRenderer)dropShadow);
            return dropShadow;
        }
        else if (source.GetHandler().caqt().Equals(StringTable.GetString(1522722653)))
        {
            InnerShadowEffect innerShadow = new InnerShadowEffect(source);
            layer.IsVisible = true;
            if (!layer.IsVisible)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522720774));
            }
            layer.GetEffects().Add((IBitmapRenderer)innerShadow);
            return innerShadow;
        }
        else if (source.GetHandler().caqt().Equals(StringTable.GetString(1522721237)))
        {
            // Follows the same create, make-visible, add and return steps as the other branches.
            ina effect = new ina(source);
            layer.IsVisible = true;
            if (!layer.IsVisible)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522720977));
            }
            layer.GetEffects().Add((IBitmapRenderer)effect);
            return effect;
        }
        else if (source.GetHandler().caqt().Equals(StringTable.GetString(1522722043)))
        {
            GradientOverlayEffect gradientOverlay = new GradientOverlayEffect(source);
            layer.IsVisible = true;
            if (!layer.IsVisible)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522720919));
            }
            layer.GetEffects().Add((IBitmapRenderer)gradientOverlay);
            return gradientOverlay;
        }
        else if (source.GetHandler().caqt().Equals(StringTable.GetString(1522721058)))
        {
            StrokeEffect stroke = new StrokeEffect(source);
            layer.IsVisible = true;
            if (!layer.IsVisible)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522721619));
            }
            layer.GetEffects().Add((IBitmapRenderer)stroke);
            return stroke;
        }
        return null;
    }
}
