/*
 * Writes an ImageAttributesHandle record in a fixed order: header, id, flags as uint, values
 * through LongWriter, mode as int, then tag. Any other record type fails the cast.
 */
using System.IO;

internal sealed class EntryBinarySerializer : ComponentSerializer
{
	public EntryBinarySerializer()
	{
	}

	internal override void Serialize(RecordBase record, BinaryWriter writer)
	{
		ImageAttributesHandle handle = (ImageAttributesHandle)record;
		HeaderWriter2.Write(((Descriptor)handle).GetHeader(), writer);
		writer.Write(handle.GetId());
		writer.Write((uint)handle.GetFlags());
		new LongWriter().Serialize(handle.GetValues(), writer);
		writer.Write((int)handle.GetMode());
		writer.Write(handle.GetTag());
	}
}
