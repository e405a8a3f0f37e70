/*
 * Reads four consecutive 32-bit integers into a new TransformFrame built from the incoming key. It
 * then replaces the caller's key with that frame and returns true.
 */
using System.IO;

internal sealed class TransformReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		TransformFrame frame = new TransformFrame(key);
		BinaryReader binaryReader = new BinaryReader(stream);
		frame.SetFirst(binaryReader.ReadInt32());
		frame.SetSecond(binaryReader.ReadInt32());
		frame.SetThird(binaryReader.ReadInt32());
		frame.SetFourth(binaryReader.ReadInt32());
		key = frame;
		return true;
	}
}
