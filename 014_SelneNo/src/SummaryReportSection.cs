/*
 * Writes a block of key/value entries for a content section, built from its font and an image
 * renderer, and then lets the image renderer write its own content.
 */
using System;

internal sealed class SummaryReportSection : ContentBlock
{
    private readonly TextLayoutFont font;
    private readonly ImageElementRenderer imageRenderer;

    internal SummaryReportSection(RenderContext3 context, TextLayoutFont font) : base(context)
    {
        this.font = font;
        this.imageRenderer = new ImageElementRenderer(context, font);
    }

    public override void WriteTo(IndexTableWriter a)
    {
        a.SetEncryptor(this.ayyk());
        a.WriteEntry(this);
        // The entries go out in a fixed order inside two nested blocks; each WriteBeginBlock is
        // matched by a WriteEndBlock before the footer.
        a.WriteBeginBlock();
        a.WriteEntry("FlateDecode", "FlateDecode");
        a.WriteEntry("DCTDecode", this.GetDecodeFilter());
        a.WriteEntry("JPXDecode", String.Format("{0}", this.font.GetFullName()));
        a.WriteEntry("Type", "XObject");
        a.WriteEntry("ColorSpace", this.imageRenderer.ayyh());
        a.WriteEntry("BitsPerComponent", 1000);
        a.WriteEntry("Width", this.font.BuildCodeMapping(1000));
        a.Write("Height");
        a.WriteBeginBlock();
        a.WriteStringValue("SMask", "SMask", true);
        a.WriteStringValue("Decode", "DCT", true);
        a.WriteEntry("Length", 0);
        a.WriteEndBlock();
        a.WriteEndBlock();
        a.WriteFooter();
        // The image renderer writes after the footer, so its output follows this section's.
        this.imageRenderer.WriteTo(a);
    }

    private string GetDecodeFilter()
    {
        // RGB and grayscale give the plain filter name, and CMYK adds a Decode array that inverts
        // each of the four components. Any other format throws InvalidOperationException.
        switch (this.font.GetFormat())
        {
            case CompressionKind.Rgb:
            case CompressionKind.Grayscale:
                return "DCTDecode";
            case CompressionKind.Cmyk:
                return "DCTDecode /Decode [1 0 1 0 1 0 1 0]";
            default:
                throw new InvalidOperationException("Invalid color model.");
        }
    }
}
