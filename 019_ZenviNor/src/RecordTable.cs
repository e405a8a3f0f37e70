/// <summary>
/// Load reads a page header, then the color tables after it. The reader returns to the position
/// just past the header, and the table itself is returned.
/// </summary>
internal sealed class RecordTable : RecordBase6
{
	private FlaggedRecord page;

	public ColorTable2[] Records;

	[System.Runtime.CompilerServices.SpecialName]
	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	public RecordTable Load(System.IO.BinaryReader reader)
	{
		FlaggedRecord value = default(FlaggedRecord);
		FlaggedRecord record = value.ReadFrom(reader);
		SetPage(record);
		Records = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
