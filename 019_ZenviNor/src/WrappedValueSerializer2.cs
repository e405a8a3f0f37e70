/*
 * Reads a 32-bit item count and replaces the ref value with an ItemCounter that wraps the incoming
 * value. Write emits that count back as a 32-bit integer.
 */
using System.IO;

internal sealed class WrappedValueSerializer2 : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		ItemCounter counter = new ItemCounter(value);
		counter.SetItemCount(reader.ReadInt32());
		value = counter;
		return true;
	}
	public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 holder)
	{
		// Expects an ItemCounter, which is what Read produces.
		ItemCounter counter = value as ItemCounter;
		writer.Write(counter.GetItemCount());
	}
}
