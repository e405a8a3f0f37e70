/// <summary>
/// Reads one non-composite header record in stream order: a language-coded value, a color code, top
/// then left as UInt16, an Int16 that is skipped unless ahao holds, and a bzvq value. It then sets
/// the bounds from those positions and the ahan size, and records the end position.
/// </summary>
internal sealed class HeaderRecordReader : RecordReader3
{
	public HeaderRecordReader()
	{
	}

	protected override void ReadRecord()
	{
		this.bhdu(RecordReader3.bhdu(epri(), LanguageCode.Header));
		this.bhdu((ColorCode)eprf().ReadInt32());
		int top = eprf().ReadUInt16();
		int left = eprf().ReadUInt16();
		if (!ahao())
		{
			eprf().ReadInt16();
		}
		this.bhdu(eprf().bzvq());
		bhdv(new System.Drawing.Rectangle(left, top, ahan().Width, ahan().Height));
		this.bhdu(eprf().BaseStream.Position);
	}

	public override bool IsComposite()
	{
		return false;
	}
}
