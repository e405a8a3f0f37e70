/// <summary>
/// Turns a container segment into a drawing-state object, choosing the type by the text its
/// header's augg() returns, and attaches that object to the given layer. Six header strings are
/// recognised. For each one, the method builds its own type from the segment, marks the layer as
/// clipped, adds the object to the layer's channel list and returns it. A null segment or an
/// unrecognised string yields null.
/// </summary>
[StringValue]
internal sealed class LayerFactory
{
    
    public static IDrawingState CreateLayer(ContainerSegment segment, PsdLayer layer) {
        // A null segment returns before the layer is used, so no clip flag or channel is added.
        if (segment == null) {
            return null;
        }
        else if (segment.GetHeader().augg().Equals(ResourceStrings2.GetString(-923791625))) {
            PatternOverlayEffect patternOverlay = new PatternOverlayEffect(segment);
            layer.SetClipped(true);
            if (!layer.IsClipped()) {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923791675));
            }
            // The same instance is added to the layer and returned, so changes the caller makes to
            // it are seen through the layer's channels.
            layer.GetChannels().Add(patternOverlay);
            return patternOverlay;
        }
        else if (segment.GetHeader().augg().Equals(ResourceStrings2.GetString(-923792425))) {
            DropShadowEffect dropShadow = new DropShadowEffect(segment);
            layer.SetClipped(true);
            if (!layer.IsClipped()) {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923791695));
            }
            layer.GetChannels().Add(dropShadow);
            return dropShadow;
        }
        else if (segment.GetHeader().augg().Equals(ResourceStrings2.GetString(-923792420))) {
            InnerShadowEffect innerShadow = new InnerShadowEffect(segment);
            layer.SetClipped(true);
            if (!layer.IsClipped()) {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923791775));
            }
            layer.GetChannels().Add(innerShadow);
            return innerShadow;
        }
        else if (segment.GetHeader().augg().Equals(ResourceStrings2.GetString(-923792044))) {
            ColorOverlayEffect colorOverlay = new ColorOverlayEffect(segment);
            layer.SetClipped(true);
            if (!layer.IsClipped()) {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923791792));
            }
            layer.GetChannels().Add(colorOverlay);
            return colorOverlay;
        }
        else if (segment.GetHeader().augg().Equals(ResourceStrings2.GetString(-923792826))) {
            LayerStyleController styleController = new LayerStyleController(segment);
            layer.SetClipped(true);
            if (!layer.IsClipped()) {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923791854));
            }
            layer.GetChannels().Add(styleController);
            return styleController;
        }
        else if (segment.GetHeader().augg().Equals(ResourceStrings2.GetString(-923791987))) {
            HatchFill hatchFill = new HatchFill(segment);
            layer.SetClipped(true);
            if (!layer.IsClipped()) {
                throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923791394));
            }
            layer.GetChannels().Add(hatchFill);
            return hatchFill;
        }
        else {
            return null;
        }
    }
}
