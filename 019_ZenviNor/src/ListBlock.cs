/*
 * Reads a flagged page header, then a 32-bit list flag word, then trailing records that
 * RecordReader7 reads using that header. ReadFrom fills and returns this instance.
 */
using System.IO;

internal sealed class ListBlock : RecordBase6
{
	private FlaggedRecord page;
	public uint ListFlags;
	public ColorTable2[] Items;
	public FlaggedRecord GetPage()
	{
		return this.page;
	}
	private void SetPage(FlaggedRecord value)
	{
		this.page = value;
	}
	public ListBlock ReadFrom(BinaryReader reader)
	{
		FlaggedRecord header = default(FlaggedRecord);
		this.SetPage(header.ReadFrom(reader));
		this.ListFlags = reader.ReadUInt32();
		this.Items = RecordReader7.ReadRecords(reader, this.GetPage(), false);
		return this;
	}
}
