/*
 * Loadable, region-aware raster loader with getters for the CMYK and RGB sources and setters for
 * the image and mask sources.
 */
using Aspose.PSD;
using Aspose.PSD.Sources;

internal interface IPsdRasterLoader : ILoadable, IRegionSetter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader {
    StreamSource CmykSource();
    void ImageSource(StreamSource source);
    StreamSource RgbSource();
    void MaskSource(StreamSource source);
}
