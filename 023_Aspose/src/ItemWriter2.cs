/// <summary>
/// Sets the graphics state's background colour from the DetailedRecord's detail, via mhm.
/// </summary>
internal sealed class ItemWriter2 : ValueWriterBase
{
	public ItemWriter2()
	{
	}

	protected override void WriteItem(Record2 d, GraphicsState3 v)
	{
		DetailedRecord record = (DetailedRecord)d;
		v.SetBackColor(record.GetDetail().mhm());
	}
}
