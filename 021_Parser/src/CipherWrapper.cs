/*
 * Wraps a PageLayout set up from the encrypt flag and source. The constructor caches the layout's
 * start and end block values as count and offset. Shuffle passes an input slice through
 * CreateSegment, LinkSegment and FillRemainder in that order and returns what FillRemainder
 * reports.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

internal sealed class CipherWrapper : IShuffler
{
    private PageLayout layout;

    private readonly int count;

    private readonly int offset;

    public CipherWrapper(bool encrypt, SourcePair source)
    {
        layout = new PageLayout();
        layout.Initialize(encrypt, source);
        // These two values are read once, right after Initialize, and never change afterwards;
        // GetCount and GetOffset return the cached copies.
        count = layout.GetStartBlock();
        offset = layout.GetEndBlock();
    }

    public int GetCount()
    {
        return count;
    }

    public int GetOffset()
    {
        return offset;
    }

    public int Shuffle(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, RandomNumberGenerator random)
    {
        BigNumber segment = layout.CreateSegment(input, inputOffset, inputCount);
        BigNumber linked = layout.LinkSegment(segment);
        return layout.FillRemainder(linked, output, outputOffset);
    }
}
