/// <summary>
/// Picks a renderer for a smart filter. A filter that already implements ISmartFilterRenderer is
/// returned as is, four filter types get a matching renderer wrapping them, and anything else
/// yields null.
/// </summary>
internal static class SmartFilterRendererFactory {
    
    public static Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.Rendering.ISmartFilterRenderer Create(Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SmartFilter filter) {
        // The self-rendering check comes first, so it wins even for one of the four mapped types.
        // A null filter fails every check and returns null.
        Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.Rendering.ISmartFilterRenderer renderer = filter as Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.Rendering.ISmartFilterRenderer;
        if (renderer != null) {
            return renderer;
        }
        if (filter is Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.GaussianBlurSmartFilter) {
            return new GaussianBlurSmartFilterRenderer((Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.GaussianBlurSmartFilter)filter);
        }
        if (filter is Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SharpenSmartFilter) {
            return new SharpenFilterRenderer((Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SharpenSmartFilter)filter);
        }
        if (filter is Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.DisplaceSmartFilter) {
            return new DisplaceFilterRenderer((Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.DisplaceSmartFilter)filter);
        }
        if (filter is Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.EmbossSmartFilter) {
            return new EmbossRenderer((Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.EmbossSmartFilter)filter);
        }
        return null;
    }
}
