/*
 * Picks one buffer writer per scan component by comparing its packed high and low values with the
 * record's width and depth. Equal in both gives NullSink. Half the width with equal depth gives
 * HorizontalUpsampler. Half in both gives WaveletTransformer. Any other ratio throws
 * JpegException. GetDecoder returns the writer for a position in the components array.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class ScanEncoder
{
    private readonly IShortBufferWriter[] helpers;

    public ScanEncoder(int[] components, ChunkRecord jpg)
    {
        var maxH = jpg.GetWidth();
        var maxV = jpg.GetDepth();
        helpers = new IShortBufferWriter[components.Length];
        for (var i = 0; i < components.Length; i++)
        {
            // components holds indexes into the record's entries, so helpers[i] matches the i-th
            // index, not the entry's own position.
            var comp = jpg.GetEntries()[components[i]];
            if ((comp.GetPackedHigh() == maxH) && (comp.GetPackedLow() == maxV))
            {
                helpers[i] = new NullSink();
            }
            else if ((comp.GetPackedHigh()*2 == maxH) && (comp.GetPackedLow() == maxV))
            {
                helpers[i] = new HorizontalUpsampler();
            }
            else if ((comp.GetPackedHigh()*2 == maxH) && (comp.GetPackedLow()*2 == maxV))
            {
                helpers[i] = new WaveletTransformer();
            }
            else
            {
                throw new JpegException("The jpeg to decode contains non-traditional subsampling",
                    new System.NotSupportedException("Non traditional subsampling are not supported"));
            }
        }
    }

    public IShortBufferWriter GetDecoder(int index)
    {
        return helpers[index];
    }
}
