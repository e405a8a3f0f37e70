/*
 * Wraps the key in a QuadKey and sets its four parts, in order, from four little-endian UInt32
 * values read from the stream.
 */
using System.IO;

internal sealed class HeaderStreamLoader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		QuadKey quadKey = new QuadKey(key);
		BinaryReader binaryReader = new BinaryReader(stream);
		quadKey.SetFirst(binaryReader.ReadUInt32());
		quadKey.SetSecond(binaryReader.ReadUInt32());
		quadKey.SetThird(binaryReader.ReadUInt32());
		quadKey.SetFourth(binaryReader.ReadUInt32());
		key = quadKey;
		return true;
	}
}
