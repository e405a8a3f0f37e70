/*
 * Writes an image stream section whose content comes from a caller-supplied callback. The header
 * holds fixed decoded keys, the image width and height, and a depth of 8. When settings ask for
 * automatic or Flate compression, the stream gets predictor options with one column per pixel, one
 * colour component and 8 bits per component, so each pixel is one byte per row. Any other
 * compression setting falls back to the base filter.
 */
using System;
using System.IO;

internal sealed class ImageSizeSection : EncodedStreamWriter
{
    private readonly System.Drawing.Size size;

    private readonly Action<Stream> writeContent;

    public ImageSizeSection(System.Drawing.Size size, Action<Stream> writeContent, RenderContext2 context)
        : base(context)
    {
        this.size = size;
        this.writeContent = writeContent;
    }

    public override void Write(IndexWriter writer)
    {
        // The callback fills the section's stream first, so the stream already holds the content
        // when base.Write serializes it.
        this.writeContent.Invoke(this.GetStream());
        base.Write(writer);
    }

    internal override void SerializeHeader(IndexWriter writer)
    {
        writer.WriteKeyValue(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312835671));
        writer.WriteKeyValue(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312803478));
        writer.WriteKeyValue(StringDecoder.DecodeString(312803499), this.size.Width);
        writer.WriteKeyValue(StringDecoder.DecodeString(312803516), this.size.Height);
        writer.WriteKeyValue(StringDecoder.DecodeString(312803394), StringDecoder.DecodeString(312806664));
        writer.WriteKeyValue(StringDecoder.DecodeString(312835970), 8);
    }

    internal override StreamFilter2 CreateFilter()
    {
        CompressionKind compression = InfoProvider.GetSettings().GetCompression();
        if (compression == CompressionKind.Auto || compression == CompressionKind.Flate)
        {
            PredictorStreamOptions options = new PredictorStreamOptions();
            options.SetColumns(this.size.Width);
            options.SetBitsPerComponent(8);
            options.SetColors(1);
            options.SetOptimum(true);
            return options;
        }

        return base.CreateFilter();
    }
}
