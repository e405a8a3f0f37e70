using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

[SingleUse]
internal static class EmfPlusBitmapLoader
{
    /// <summary>
    /// Loads raster image from <see cref="EmfPlusBaseBitmapData"/> object
    /// </summary>
    /// <param name="bitmapBrush">EmfPlusBaseBitmapData object representing raster data</param>
    /// <returns>Loaded raster image</returns>
    [SingleUse]
    public static RasterImage LoadBitmap(EmfPlusBaseBitmapData bitmapBrush)
    {
        EmfPlusBitmapData ibr = bitmapBrush as EmfPlusBitmapData;
        if (ibr != null)
        {
            return LoadBitmap(ibr);
        }

        EmfPlusCompressedImage ci = bitmapBrush as EmfPlusCompressedImage;
        if (ci != null)
        {
            return LoadBitmap(ci);
        }

        throw new NotImplementedException(StringTable.GetString(1522680272) + (bitmapBrush != null ? bitmapBrush.GetType().Name : StringTable.GetString(1522930163)));
    }

    /// <summary>
    /// Loads raster image from <see cref="EmfPlusBitmapData"/> object
    /// </summary>
    /// <param name="dataObj">EmfPlusBitmapData object representing raster data</param>
    /// <returns>Loaded raster image</returns>
    [SingleUse]
    private static RasterImage LoadBitmap(EmfPlusBitmapData dataObj)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Loads raster image from <see cref="EmfPlusCompressedImage"/> object
    /// </summary>
    /// <param name="dataObj">EmfPlusCompressedImage object representing raster data</param>
    /// <returns>Loaded raster image</returns>
    [SingleUse]
    private static RasterImage LoadBitmap(EmfPlusCompressedImage dataObj)
    {
        // The stream is handed over with DisposeStream set, so the loaded image owns it and
        // releases it.
        return (RasterImage)Image.Load(new MemoryStream(dataObj.CompressedImageData), new LoadOptions { DisposeStream = true });
    }
}
