/// <summary>
/// Matches a chunk by a fixed numeric signature, reads it as a NamedRecord, then sets its label
/// from a byte-swapped Unicode string read next.
/// </summary>
[StringValue]
internal sealed class ImageFormatLoader : PsdDecoder
{
	public override bool CanRead(ZenviNor.StreamContainer stream)
	{
		return PsdDecoder.IsMatchAt(stream, 1413830740);
	}

	public override ContainerSegment Read(ZenviNor.StreamContainer stream)
	{
		NamedRecord record = new NamedRecord(PsdDecoder.ReadExpectedChunk(stream, typeof(NamedRecord), 1413830740));
		record.SetLabel(PsdStreamHelper.ReadSwappedUnicodeStream(stream));
		return record;
	}
}
