/*
 * Reads a flagged page header and then, with no fields in between, the records RecordReader7 reads
 * using that header. ReadFrom fills and returns this instance.
 */
using System.IO;

internal sealed class TableBlock : RecordBase6
{
	private FlaggedRecord page;
	public ColorTable2[] TableItems;
	public FlaggedRecord GetPage()
	{
		return this.page;
	}
	private void SetPage(FlaggedRecord value)
	{
		this.page = value;
	}
	public TableBlock ReadFrom(BinaryReader reader)
	{
		FlaggedRecord header = default(FlaggedRecord);
		this.SetPage(header.ReadFrom(reader));
		this.TableItems = RecordReader7.ReadRecords(reader, this.GetPage(), false);
		return this;
	}
}
