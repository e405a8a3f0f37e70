/*
 * Chooses which adjustment layer to build from a layer's resources. CreateAdjustmentLayer scans
 * the resources in array order and tests each one against a fixed sequence of resource types. The
 * first match decides the layer, which is built from the header and the whole resource array, not
 * just the matching resource. Only the vibrance layer also receives the palette. When nothing
 * matches, the result is null.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
internal sealed class AdjustmentLayerFactory
{
    public AdjustmentLayerFactory() {
    }
    public static AdjustmentLayer CreateAdjustmentLayer(PsdHeader2 header, IColorPalette palette, LayerResource[] resources) {
        // Array order wins: if resources holds an ExpaResource followed by a BritResource, an
        // ExposureLayer is returned because the exposure resource is seen first. A null array
        // throws at the foreach, and an empty one returns null.
        foreach (LayerResource resource in resources) {
            if (resource is BritResource) {
                return new BrightnessContrastLayer(header, resources);
            }
            if (resource is MixrResource) {
                // Only RGB and CMYK modes produce a channel mixer. In any other mode no case
                // matches, and because a MixrResource fails every later test, the loop moves on to
                // the next resource.
                switch (header.ColorMode()) {
                    case Aspose.PSD.FileFormats.Psd.ColorModes.Rgb: return new RgbChannelMixerLayer(header, resources);
                    case Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk: return new CmykChannelMixerLayer(header, resources);
                }
            }
            if (resource is ExpaResource) {
                return new ExposureLayer(header, resources);
            }
            if (resource is PhflResource) {
                return new PhotoFilterLayer(header, resources);
            }
            if (resource is Hue2Resource) {
                return new HueSaturationLayer(header, resources);
            }
            if (resource is VibAResource) {
                return new VibranceLayer(header, palette, resources);
            }
            if (resource is BlncResource) {
                return new ColorBalanceAdjustmentLayer(header, resources);
            }
            if (resource is LevlResource) {
                return new LevelsLayer(header, resources);
            }
            if (resource is CurvResource) {
                return new CurvesLayer(header, resources);
            }
            if (resource is NvrtResource) {
                return new InvertAdjustmentLayer(header, resources);
            }
            if (resource is BlwhResource) {
                return new BlackWhiteAdjustmentLayer(header, resources);
            }
            if (resource is PostResource) {
                return new PosterizeLayer(header, resources);
            }
            if (resource is GrdmResource) {
                return new GradientMapLayer(header, resources);
            }
            if (resource is SelectiveColorResource) {
                return new SelectiveColorLayer(header, resources);
            }
            if (resource is LayerOpacityResource) {
                return new ThresholdLayer(header, resources);
            }
        }
        return null;
    }
}
