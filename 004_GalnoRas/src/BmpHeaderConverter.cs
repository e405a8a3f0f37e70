/*
 * Copies the header size, bits per pixel, image size, planes and colors-important values from a
 * bitmap info header into a new header package through its setters, then returns that package.
 * Only these five values are carried over.
 */
using GalnoRas.Metadata.Formats.Image;
using SelneNo.FileFormats.Bmp;

/// <summary>
/// Converts a bitmap info header into a header package.
/// </summary>
internal sealed class BmpHeaderConverter
{
    public BmpHeaderPackage ToHeaderPackage(SelneNo.FileFormats.Bmp.BitmapInfoHeader bitmapInfoHeader)
    {
        var packageBmpHeaderPackage = new BmpHeaderPackage();
		packageBmpHeaderPackage.SetHeaderSize(bitmapInfoHeader.HeaderSize);
		packageBmpHeaderPackage.SetBitsPerPixel(bitmapInfoHeader.BitsPerPixel);
		packageBmpHeaderPackage.SetImageSize(bitmapInfoHeader.BitmapImageSize);
		packageBmpHeaderPackage.SetPlanes(bitmapInfoHeader.BitmapPlanes);
		packageBmpHeaderPackage.SetColorsImportant(bitmapInfoHeader.BitmapColorsImportant);
	    return packageBmpHeaderPackage;
    }
}
