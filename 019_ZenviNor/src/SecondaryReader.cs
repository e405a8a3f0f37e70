/*
 * Builds a paint state from the key: an integer point read as its brush, then a packed color read
 * as its pen. The result replaces the caller's key.
 */
using System.IO;

internal sealed class SecondaryReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        PaintState2 state = new PaintState2(key);
        state.SetBrush((IntegerPoint)new IntPairReader3().ReadEntity(reader));
        state.SetPen((PackedColor5)new RecordReader4().ReadEntity(reader));
        key = state;
        return true;
    }
}
