/*
 * Collects rendered raster frames in memory and writes them all at once when export ends.
 * RenderRaster encodes each frame, builds a header from the frame size and color depth, and stores
 * the pair. EndExport writes every stored pair to the stream that BeginExport saved, so
 * BeginExport must run before EndExport.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Ico;
using SelneNo.ImageOptions;

/// <summary>
/// Collects raster frames and writes them as an icon file.
/// </summary>
internal sealed class IcoExporter : ImageExporterBase
{
    private Stream output;
    /// <summary>
    /// Frames are keyed by their header. Dictionary.Add throws if an equal header is added twice.
    /// </summary>
    private readonly Dictionary<BinaryHeader, MemoryStream> entries = new Dictionary<BinaryHeader, MemoryStream>();

    protected override string GetFormatName()
    {
        return StringDecoder.DecodeString(312535921);
    }

    protected override bool CanExport(Image image, ImageOptionsBase options)
    {
        return false;
    }

    protected override bool ShouldStopExport()
    {
        return false;
    }

    protected override void RenderRaster(ExporterBase.PageContext context, RasterImage image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        IcoOptions icoOptions = options as IcoOptions;
        // Undefined bounds fall back to the whole image.
        if (!bounds.IsDefined)
        {
            bounds = image.Bounds;
        }

        MemoryStream frame = IconUtilities.SaveIconFrame(image, icoOptions, bounds);
        int bitsPerPixel = icoOptions.BitsPerPixel;
        // A palette size is recorded only for depths up to 8 bits: 4 bpp gives 16 and 8 bpp gives
        // 256. Deeper formats record 0.
        int colorCount = bitsPerPixel <= 8 ? (int)Math.Pow(2d, bitsPerPixel) : 0;
        BinaryHeader header = new BinaryHeader(bounds.Width, bounds.Height, colorCount, bitsPerPixel);
        // The header carries the encoded frame's byte length.
        header.WriteIntOffset8((int)frame.Length);
        this.entries.Add(header, frame);
    }

    protected override void BeginExport(Image image, Stream stream, ImageOptionsBase options, ExporterBase.PageContext context, Rectangle bounds, bool multiPage)
    {
        this.output = stream;
    }

    protected override void EndExport(bool success, ExporterBase.PageContext context)
    {
        IcoImage.WriteEntries(this.output, this.entries);
    }
}
