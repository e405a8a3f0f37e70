/*
 * Picks a buffer transform for each component header by comparing the header's dimension pair with
 * the packed size, and stores it keyed by the header's bit depth. The checks run from most to
 * least specific: equal size, half width, half width and height, then any exact divisor. Example:
 * for a 16x16 packed size, an 8x16 header takes the half-width branch. A header matching none of
 * the cases gets no entry.
 */
using System.Collections.Generic;

internal sealed class ProcessorTable
{
    private readonly System.Collections.Generic.Dictionary<int, IBufferTransform> processors;

    public ProcessorTable(PngHeader3[] aggregates, int packedWidth, int packedHeight)
    {
        this.processors = new System.Collections.Generic.Dictionary<int, IBufferTransform>();
        // Dictionary.Add throws if two headers share a bit depth.
        for (int index = 0; index < aggregates.Length; ++index)
        {
            PngHeader3 header = aggregates[index];
            if (header.GetPairHigh() == packedWidth && header.GetPairLow() == packedHeight)
                this.processors.Add(header.GetBitDepth(), new PassThroughFilter());
            else if (header.GetPairHigh() * 2 == packedWidth && header.GetPairLow() == packedHeight)
            {
                // DpiX below 2 selects the upsampler; otherwise the row-aware variant, which also
                // receives packedHeight.
                if (header.GetDpiX() < 2)
                    this.processors.Add(header.GetBitDepth(), new HorizontalChromaUpsampler(header, index));
                else
                    this.processors.Add(header.GetBitDepth(), new RangeSpan(header, index, packedHeight));
            }
            else if (header.GetPairHigh() * 2 == packedWidth && header.GetPairLow() * 2 == packedHeight)
            {
                if (header.GetDpiX() < 2)
                    this.processors.Add(header.GetBitDepth(), new ChromaUpsampler(header, index));
                else
                    this.processors.Add(header.GetBitDepth(), new RowScanlineDecoder(header, index, packedHeight));
            }
            else if (packedWidth % header.GetPairHigh() == 0 && packedHeight % header.GetPairLow() == 0)
                this.processors.Add(header.GetBitDepth(), new BlockScanlineDecoder(header, index, packedWidth, packedHeight));
        }
    }

    public IBufferTransform GetProcessor(PngHeader3 aggregate)
    {
        // Throws KeyNotFoundException for a header whose size matched no case in the constructor.
        return this.processors[aggregate.GetBitDepth()];
    }
}
