/*
 * Reads a ResourcePair whose two parts are both optional: the transform is read only when flag
 * value 2 is set, and the image data is read only if enough of the declared length remains.
 */
using System.IO;

internal sealed class ExtendedRecordReader : RecordParserBase
{
	private readonly BrushDataFlags flags;

	private readonly int length;

	internal ExtendedRecordReader(BrushDataFlags flags, int length)
	{
		this.flags = flags;
		this.length = length;
	}

	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		long position = reader.BaseStream.Position;
		ResourcePair pair = new ResourcePair();
		if (((uint)flags & 2u) > 0)
		{
			pair.SetFirst((AffineTransform3)new FloatVectorReader().ReadPayload(reader));
		}
		// Example: length 100 with a 24-byte transform leaves 76 bytes, so the image data is read;
		// leaving exactly 24 bytes skips it.
		if (length - (int)(reader.BaseStream.Position - position) > 24)
		{
			pair.SetSecond((ItemPair)new ImageDataParser().ReadPayload(reader));
		}
		return pair;
	}
}
