/*
 * Saves rasters as icon data in two phases. Each ExportRaster call encodes one raster into its own
 * MemoryStream and files it under a header that records size, palette count and bit depth. EndSave
 * then writes every collected entry to the stream kept by BeginSave, so BeginSave must run before
 * EndSave.
 */
using System;
using System.Collections.Generic;
using SelneNo.ImageOptions;
internal sealed class IcoImageSaver : RasterizingExporter {
    System.IO.Stream outputStream;

    System.Collections.Generic.Dictionary<RecordHeader4, System.IO.MemoryStream> iconEntries =
        new System.Collections.Generic.Dictionary<RecordHeader4, System.IO.MemoryStream>();

    protected override string FormatName() {
        return StringTable.GetString(1522906666);
    }

    protected override bool CanSaveImage(SelneNo.Image image, SelneNo.ImageOptionsBase options) {
        return false;
    }

    protected override bool SupportsMultiFrame() {
        return false;
    }

    protected override void ExportRaster(RenderHost.ExportContext context, SelneNo.RasterImage image, System.IO.Stream stream,
        SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds) {
        IcoOptions icoOptions = options as IcoOptions;
        // When bounds.dqvu is false, the whole image is exported.
        if (!bounds.dqvu) {
            bounds = image.Bounds;
        }

        System.IO.MemoryStream memoryStream = IcoImageConverter.SaveIconToStream(image, icoOptions, bounds);
        int bitsPerPixel = icoOptions.BitsPerPixel;
        // Palette size follows from bit depth: 4 bits gives 2^4 = 16 colours, 8 bits gives 256,
        // and any depth above 8 gives 0.
        int num = bitsPerPixel <= 8 ? (int)Math.Pow(2.0, bitsPerPixel) : 0;
        RecordHeader4 key = new RecordHeader4(bounds.Width, bounds.Height, num, bitsPerPixel);
        key.SetPayloadSize((int)memoryStream.Length);
        iconEntries.Add(key, memoryStream);
    }

    protected override void BeginSave(SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options,
        RenderHost.ExportContext context, SelneNo.Rectangle bounds, bool isMultiFrame) {
        outputStream = stream;
    }

    protected override void EndSave(bool succeeded, RenderHost.ExportContext context) {
        // Writes the collected entries whatever the value of succeeded.
        SelneNo.FileFormats.Ico.IcoImage.WriteIcoData(outputStream, iconEntries);
    }
}
