/*
 * Recognises a chunk by a fixed four-byte tag and decodes it into a PsdNamedRecord. The reads run
 * in stream order: the expected tagged chunk name, a byte-swapped Unicode label, then three
 * length-prefixed byte blocks wrapped as names. The label is attached after construction.
 */
using ZenviNor;

internal sealed class PointBlockReader : PsdDecoder
{
	public override bool CanRead(StreamContainer stream)
	{
		// Only tests the tag at the current position; Read must then be called at that same
		// position.
		return PsdDecoder.IsMatchAt(stream, 1164864882);
	}

	public override ContainerSegment Read(StreamContainer stream)
	{
		// The three name reads below must stay in this order, since each consumes its length
		// prefix and bytes from the stream.
		CadName name = PsdDecoder.ReadExpectedChunk(stream, typeof(PsdNamedRecord), 1164864882);
		string label = PsdStreamHelper.ReadSwappedUnicodeStream(stream);
		CadName first = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
		CadName second = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
		CadName third = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
		PsdNamedRecord record = new PsdNamedRecord(name, first, second, third);
		record.SetLabel(label);
		return record;
	}
}
