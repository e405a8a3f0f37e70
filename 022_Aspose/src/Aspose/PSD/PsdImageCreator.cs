/*
 * Creates a new PSD image from PsdOptions and a width and height. It validates the palette, fills
 * and finalizes a header, and builds color mode data from a resolved palette. It also creates
 * default image resources and sets merged-image compression, then passes all the parts, along with
 * a fresh LayerContext, to PsdImage.CreateImage. The stream is only null-checked and is not passed
 * on.
 */
using System.Linq;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.ImageOptions;

namespace Aspose.PSD
{
  internal sealed class PsdImageCreator : IImageCreator
  {
    public Image Create(
      StreamContainer stream,
      ImageOptionsBase imageOptionsBase,
      int width,
      int height)
    {
      PsdImage psdImage = (PsdImage) null;
      // Options that are not PsdOptions, including null, or a null stream produce a null result
      // instead of an exception.
      if (!(imageOptionsBase is PsdOptions photoshopOptions) || stream == null)
        return (Image) psdImage;
      IColorPalette colorPalette = photoshopOptions.Palette;
      // Indexed and Duotone modes require a caller palette. Other modes pass a null palette on to
      // DefaultOptions.GetPalette.
      if ((photoshopOptions.ColorMode == ColorModes.Indexed || photoshopOptions.ColorMode == ColorModes.Duotone) && colorPalette == null)
        throw new PsdImageException(StringTable.GetString(1625574614));
      PsdImage2 headerData = new PsdImage2();
      headerData.SetChannelBitsCount(photoshopOptions.ChannelBitsCount);
      headerData.SetChannelsCount(photoshopOptions.ChannelsCount);
      headerData.SetColorMode(photoshopOptions.ColorMode);
      headerData.SetHeight(height);
      headerData.SetWidth(width);
      // UpdateHeader runs after every setter, so it sees bit depth, channel count, mode, height
      // and width together.
      headerData.UpdateHeader();
      // The resolved palette, not the caller's raw one, feeds both the color mode data and the
      // resources below.
      IColorPalette colorPalette1 = DefaultOptions.GetPalette(photoshopOptions.ColorMode, colorPalette);
      ColorModeData resources1 = new ColorModeData(photoshopOptions.ColorMode, (int) photoshopOptions.ChannelBitsCount, colorPalette1);
      LayerResourceSet resources2 = new LayerResourceSet();
      // Default resources are built from the set's current resources, the palette and the option
      // version. The result is then written back with SetResources.
      var resourceArray = DefaultOptions.CreateResources(resources2.GetResources(), colorPalette1, photoshopOptions.Version).ToArray();
      resources2.SetResources(resourceArray);
      LayerContext layerContext = new LayerContext();
      MergedImageData mergedData = new MergedImageData();
      mergedData.SetCompression(photoshopOptions.CompressionMethod);
      MergedImageData mergedImageCompression = mergedData;
      int version = photoshopOptions.Version;
      LoadOptions loadOptions = (LoadOptions) null;
      // Load options are null here. The final true goes to the parameter that PsdImageLoader2 sets
      // from a zero layer count.
      return (Image) PsdImage.CreateImage(headerData, resources1, resources2, layerContext, mergedImageCompression, colorPalette1, version, loadOptions, true);
    }
  }
}
