/*
 * Picks an item provider from a TIFF directory's JPEG process and passes whether the directory is
 * tiled to the baseline and extended encoders.
 */
using System;

internal static class EncoderFactory
{
    public static IItemProvider Create(TiffDirectory directory)
    {
        // A null directory throws ArgumentNullException.
        if (directory == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405874085));
        switch (directory.GetFormat())
        {
            case JpegProcess.Baseline:
                return new BaselineEncoder(directory.HasTiles());
            case JpegProcess.Extended:
                return new FlagCarrier(directory.HasTiles());
            // Any other process gets ItemListProvider, which takes no tile flag.
            default:
                return new ItemListProvider();
        }
    }
}
