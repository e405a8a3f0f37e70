/*
 * Builds a dictionary of ITransform instances keyed by each descriptor's t() value. The
 * implementation is chosen by how the descriptor's c() and myp() relate to the maximum horizontal
 * and vertical values. Lookup then returns the stored instance for a descriptor.
 */
using System.Collections.Generic;

internal sealed class DecoderTable
{
    private readonly Dictionary<int, ITransform> decoders;

    /// <summary>
    /// Cases are tried in order: equal to both maxima, half horizontally, half in both directions,
    /// then any exact divisor. For example, with maxima 2 and 2, c()=1 and myp()=1 hit the third
    /// case, not the fourth. In the two halving cases an m() below 2 picks the first class and
    /// anything else picks the second. A descriptor that matches no case gets no entry, and a
    /// repeated t() makes Dictionary.Add throw.
    /// </summary>
    public DecoderTable(ChunkDescriptor[] descriptors, int maxHorizontal, int maxVertical)
    {
        decoders = new Dictionary<int, ITransform>();
        for (int index = 0; index < descriptors.Length; index++)
        {
            ChunkDescriptor descriptor = descriptors[index];
            if ((descriptor.c() == maxHorizontal) && (descriptor.myp() == maxVertical))
            {
                decoders.Add((int)descriptor.t(), new NullDecoder());
            }
            else if (((descriptor.c() * 2) == maxHorizontal) && (descriptor.myp() == maxVertical))
            {
                if (descriptor.m() < 2)
                {
                    decoders.Add((int)descriptor.t(), new JallaRioecoder(descriptor, index));
                }
                else
                {
                    decoders.Add((int)descriptor.t(), new TiledDecoder(descriptor, index, maxVertical));
                }
            }
            else if (((descriptor.c() * 2) == maxHorizontal) && ((descriptor.myp() * 2) == maxVertical))
            {
                if (descriptor.m() < 2)
                {
                    decoders.Add((int)descriptor.t(), new Dither(descriptor, index));
                }
                else
                {
                    decoders.Add((int)descriptor.t(), new TileSource3(descriptor, index, maxVertical));
                }
            }
            else if ((maxHorizontal % descriptor.c() == 0) && (maxVertical % descriptor.myp() == 0))
            {
                decoders.Add((int)descriptor.t(), new IndexedRangeSource(descriptor, index, maxHorizontal, maxVertical));
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when the descriptor's t() got no entry during construction.
    /// </summary>
    public ITransform Lookup(ChunkDescriptor descriptor)
    {
        return decoders[(int)descriptor.t()];
    }
}
