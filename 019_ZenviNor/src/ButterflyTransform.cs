/*
 * Processes two integer views block by block through PixelSource. It first sizes PixelSource for
 * one block and combines into a fresh buffer. It then chains each later block of target onto the
 * block written just before it.
 */
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Geometry;
using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter.Meshing;
using ZenviNor.FileFormats.Dwg.Uncompress.Encodings.Primitives;

internal sealed class ButterflyTransform : ResamplerBase2
{
    public override bool GetIsSupported()
    {
        return true;
    }


    public override TransformKind GetSamplingMode()
    {
        return default;
    }


    public override bool TryResampleBounded(
        IntView source,
        IntView target,
        int length,
        int blockSize,
        int[] indices)
    {
        PixelSource.EnsureCapacity(blockSize);
        var buffer = IntView.Allocate(blockSize);
        PixelSource.Combine(buffer, source, target);
        // The loop starts at the second block. Each pass hands Combine the previous target block
        // (offset - blockSize), the source block at offset and the target block at offset. With
        // blockSize 4 and length 12 the passes run at offsets 4 and 8, and the method reports true
        // whatever the length.
        for (var offset = blockSize; offset < length; offset += blockSize)
        {
            PixelSource.Combine(target, (offset - blockSize), source, offset, target, offset);
        }
        return true;
    }
}
