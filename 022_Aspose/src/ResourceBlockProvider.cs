/*
 * Returns TIFF resource blocks from arq.nzs. A null image throws, and any other image type gives
 * an empty array.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal static class ResourceBlockProvider
{
    public static ResourceBlock[] GetResourceBlocks(RasterImage image)
    {
      if (image == null)
        throw new ArgumentNullException(StringTable.DecodeString(2109635245));
      if (image is TiffImage)
        return arq.nzs((TiffImage) image);
      return new ResourceBlock[0];
    }
}
