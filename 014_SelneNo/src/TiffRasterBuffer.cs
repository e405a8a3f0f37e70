/*
 * Passes TIFF raster rows to a TiffJpegEncoder that is created on the first ProcessRows call and
 * disposed by ReleaseResources. In opt-in mode Json.NET serializes only the marked width, height
 * and encoder fields.
 */
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class TiffRasterBuffer : PixelDataBase
{
    [JsonProperty]
    private int width;

    [JsonProperty]
    private int height;

    [JsonProperty]
    private TiffJpegEncoder bufferProcessor;

    public TiffRasterBuffer(TiffOptions options, int width, int height)
        : base(options, width, height)
    {
        this.width = width;
        this.height = height;
    }

    public override void ProcessRows(int[] pixels, Rectangle rectangle, IAdvancedBufferProcessor processor)
    {
        // The processor, options and usage from the first call are fixed into the encoder;
        // processors passed on later calls are ignored.
        if (bufferProcessor == null)
        {
            bufferProcessor = new TiffJpegEncoder(width, height, processor, Options, this, Usage);
        }

        bufferProcessor.WriteRows(pixels, rectangle);
    }

    protected override void ReleaseResources()
    {
        if (bufferProcessor != null)
        {
            bufferProcessor.Dispose();
            // Clearing the field lets a later ProcessRows build a fresh encoder, and a second
            // release skips the dispose.
            bufferProcessor = null;
        }

        base.ReleaseResources();
    }
}
