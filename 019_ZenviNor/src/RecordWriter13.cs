/*
 * Writes a ResourcePair within a fixed total size. The transform is written first when
 * BrushDataTransform is set, and the second element then gets whatever room is left.
 */
using System.IO;

internal sealed class RecordWriter13 : BinaryWritableBase
{
	private readonly BrushDataFlags flags;

	private readonly int size;

	internal RecordWriter13(BrushDataFlags dataFlags, int totalSize)
	{
		flags = dataFlags;
		size = totalSize;
	}

	internal override void WriteTo(KindedBase value, BinaryWriter writer)
	{
		long position = writer.BaseStream.Position;
		// The value must be a ResourcePair, or the cast throws InvalidCastException.
		ResourcePair pair = (ResourcePair)value;
		if ((flags & BrushDataFlags.BrushDataTransform) != 0)
		{
			new TransformBinaryWriter().WriteTo(pair.GetFirst(), writer);
		}
		// The room left is measured from the stream position, so with size 100 and a 24-byte
		// transform, 76 bytes go to the image writer.
		int remaining = size - (int)(writer.BaseStream.Position - position);
		if (pair.GetSecond() != null)
		{
			new ImageDataWriter3(null, remaining, remaining).WriteTo(pair.GetSecond(), writer);
		}
	}
}
