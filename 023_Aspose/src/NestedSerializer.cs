/*
 * Writes a CompositeKey record as its tag, followed by its key part serialized by a new
 * BodyWriter.
 */
using System.IO;

internal sealed class NestedSerializer : RecordWriterBase2
{
	public NestedSerializer()
		: base()
	{
	}

	internal override void mUYiFd(Record3 record, BinaryWriter writer)
	{
		CompositeKey								key				= (CompositeKey)record;
		writer.Write(key.GetTag());
		new BodyWriter().mUYiFd(key.GetKeyPart(), writer);
	}
}
