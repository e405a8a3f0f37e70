/*
 * Stores the Huffman tables, quantization tables and color mode for JPEG export. Each setter keeps
 * the given array by reference, so later changes to that array show through the getters.
 */
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.Sources;

internal sealed class JpegExportOptions : EntityAppearance
{
    private HuffmanTable2[] segments;

    private StreamSource source;

    private QuantTable[] frames;

    private JpegCompressionColorMode colorMode;

    internal HuffmanTable2[] GetSegments()
    {
        return segments;
    }

    internal void SetSegments(HuffmanTable2[] value)
    {
        segments = value;
    }

    internal QuantTable[] GetFrames()
    {
        return frames;
    }

    internal void SetFrames(QuantTable[] value)
    {
        frames = value;
    }

    internal JpegCompressionColorMode GetColorMode()
    {
        return colorMode;
    }

    internal void SetColorMode(JpegCompressionColorMode value)
    {
        colorMode = value;
    }
}
