/*
 * Reads a column pair frame: a four-int header box first, then the left and right integer points,
 * in that order.
 */
using System.IO;

internal sealed class GroupReader2 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey a, System.IO.Stream b)
    {
        var reader = new System.IO.BinaryReader(b);

        var columnPair = new ColumnPair(a);

        columnPair.SetHeader((GridBox)(object)new QuadIntReader().ReadEntity(reader));

        columnPair.SetLeft((IntegerPoint)(object)new IntPairReader3().ReadEntity(reader));

        columnPair.SetRight((IntegerPoint)(object)new IntPairReader3().ReadEntity(reader));

        // Replacing the ref argument hands the built ColumnPair back to the caller; the method
        // reports success every time.
        a = columnPair;

        return true;
    }
}
