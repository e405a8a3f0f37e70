/*
 * Writes one rendered page region to a stream as a BMP file. It builds a BmpImageHeader from the
 * save options: compression, bit depth, size from the target rectangle, optional resolution, and
 * palette-related fields. It then hands the canvas, header, palette and rectangle to
 * BmpImage.WriteImage. The stream wrapper is flushed under its sync lock and disposed even when a
 * step throws.
 */
using System.IO;
using ZenviNor.FileFormats.Bmp;

internal sealed class BmpExporter : ImageExporter2 {
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName() {
        return ResourceStrings2.GetString(-923565394);
    }
    /// <summary>
    /// Returns false for every image, so this exporter never reports a direct export.
    /// </summary>
    protected override bool CanExportDirectly(CadRasterImage2 a, ImageBase b) {
        return false;
    }
    protected override bool IsMergedExport() {
        return true;
    }
    protected override void ExportImage(ImageExporter4.PageInfo a, RasterCanvas b, Stream c, ImageBase g, ZenviNor.Rectangle i) {
        var k = g as BitmapSaveOptions;
        // Depths of 8 bits or fewer store pixels as palette indices, so a missing palette is
        // rejected before any header is built.
        if (k.GetBitsPerPixel() <= 8 && k.GetColorPalette() == null)
            throw new System.ArgumentException(ResourceStrings2.GetString(-923693990), ResourceStrings2.GetString(-923693585));

        int n;
        var o = new ZenviNor.StreamContainer(c);
        try {
            var j = new BmpImageHeader(k.GetCompression(), k.GetBitsPerPixel());
            j.InitializeDefaults();
            j.SetHeight(i.Height);
            j.SetWidth(i.Width);

            j.SetCompression(k.GetCompression());
            j.SetBitsPerPixel((ushort)k.GetBitsPerPixel());
            // A compression other than Rgb is accepted only if the header reports itself as
            // run-length or otherwise compressed.
            if (k.GetCompression() != BitmapCompression.Rgb && j.IsRunLengthCompressed() == false && j.IsCompressed() == false)
                throw new System.NotImplementedException(ResourceStrings2.GetString(-923693580));

            var v = k.__na1abed7fde75e87264ffb9c9();
            if (v != null) {
                j.SetXPixelsPerMeter((int)System.Math.Round(UnitConverter7.MetersToInches(v.HorizontalResolution)));
                j.SetYPixelsPerMeter((int)System.Math.Round(UnitConverter7.MetersToInches(v.VerticalResolution)));
            }
            n = k.GetBitsPerPixel();
            // Only 1, 4, 8, 16, 24 and 32 bits per pixel are written; any other depth throws.
            switch (n) {
                case 16:
                case 24:
                case 32:
                    j.SetColorsUsed(0);
                    j.SetImportantColors(0);
                    break;

                case 1:
                case 4:
                case 8:
                    var l = k.GetColorPalette();
                    // Pixel data follows the 14-byte file header, the 40-byte info header and 4
                    // bytes per palette entry, e.g. 256 entries give 1024 + 54 = 1078.
                    j.SetPixelDataOffset((uint)(l.EntriesCount * 4 + 14 + 40));
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923693677), ResourceStrings2.GetString(-923693672));
            }
            BmpImage.WriteImage(b, o, j, k.GetColorPalette(), i);
            lock (o.SyncRoot)
                o.Flush();
        } finally {
            // Disposal sits in finally so the wrapper is released even when header setup or
            // writing throws.
            o.Dispose();
        }
    }
}
