/*
 * Reads two little-endian UInt32 values into a DerivedUintPair built from the incoming key and
 * replaces the caller's key with it; it always returns true.
 */
using System.IO;

internal sealed class TwoWordHeaderReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        DerivedUintPair pair = new DerivedUintPair(key);
        BinaryReader binaryReader = new BinaryReader(stream);
        pair.SetPrimary(binaryReader.ReadUInt32());
        pair.SetSecondary(binaryReader.ReadUInt32());
        key = pair;
        return true;
    }
}
