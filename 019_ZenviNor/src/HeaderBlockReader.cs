/*
 * Matches a chunk by a fixed tag, reads the checked chunk key, then two length-prefixed byte
 * strings, and returns them together as a DualStringLayer.
 */
using ZenviNor;

[StringValue]
internal sealed class HeaderBlockReader : PsdDecoder
{
	public override bool CanRead(StreamContainer stream)
	{
		// CanRead and Read use the same tag, so Read only sees streams that CanRead accepted.
		return PsdDecoder.IsMatchAt(stream, 1701737837);
	}

	public override ContainerSegment Read(StreamContainer stream)
	{
		CadName key = PsdDecoder.ReadExpectedChunk(stream, typeof(DualStringLayer), 1701737837);
		CadName first = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
		CadName second = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
		return new DualStringLayer(key, first, second);
	}
}
