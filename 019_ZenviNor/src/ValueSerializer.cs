/*
 * Reads and writes an owner holder's target as one 32-bit integer. Read wraps the incoming image
 * in a new holder and replaces the ref argument with it.
 */
using System.IO;

internal sealed class ValueSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
	{
		OwnerHolder2 holder = new OwnerHolder2(image);
		holder.SetTarget((ClipHandle)reader.ReadInt32());
		image = holder;
		return true;
	}

	public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources)
	{
		// An image that is not an OwnerHolder2 gives null here, and the next line then throws.
		OwnerHolder2 holder = image as OwnerHolder2;
		writer.Write((int)holder.GetTarget());
	}
}
