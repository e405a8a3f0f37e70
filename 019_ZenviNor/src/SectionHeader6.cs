/*
 * Holds a section's header record, base offset, entry count, and lists of records and links, and
 * reads the header's count from a stream. ReadSection needs a record whose pivot X is 1, because
 * that record's pivot Y gives the relative position of the count.
 */
using System.IO;
using System.Linq;

internal sealed class SectionHeader6
{
	private SlotRecord _header;
	private uint _baseOffset;
	private uint _entryCount;
	private System.Collections.Generic.List<PivotHolder> _records = new System.Collections.Generic.List<PivotHolder>();
	private System.Collections.Generic.List<IAttributeHolder> _links = new System.Collections.Generic.List<IAttributeHolder>();

	public SectionHeader6()
	{
	}

	public SlotRecord GetHeader()
	{
		return _header;
	}

	public void SetHeader(SlotRecord value)
	{
		_header = value;
	}

	public uint GetBaseOffset()
	{
		return _baseOffset;
	}

	public void SetBaseOffset(uint value)
	{
		_baseOffset = value;
	}

	public uint GetEntryCount()
	{
		return _entryCount;
	}

	public void SetEntryCount(uint value)
	{
		_entryCount = value;
	}

	public System.Collections.Generic.List<PivotHolder> GetRecords()
	{
		return _records;
	}

	public void SetRecords(System.Collections.Generic.List<PivotHolder> value)
	{
		_records = value;
	}

	public System.Collections.Generic.List<IAttributeHolder> GetLinks()
	{
		return _links;
	}

	public void SetLinks(System.Collections.Generic.List<IAttributeHolder> value)
	{
		_links = value;
	}

	public void ReadSection(int offset, BinaryReader reader)
	{
		long position = reader.BaseStream.Position;
		SetHeader(new SlotRecord());
		long num = offset;
		System.Collections.Generic.List<PivotHolder> records = GetRecords();
		// The seek position is offset plus that record's pivot Y, so offset 100 and pivot Y 8 give
		// 108; First throws when no such record exists.
		int num2 = (int)(num + (long)records.Where(record => record.GetPivotX() == 1u).First().GetPivotY());
		reader.BaseStream.Seek(num2, SeekOrigin.Begin);
		// Two 16-bit values are skipped, so the count is read from the third.
		reader.ReadUInt16();
		reader.ReadUInt16();
		GetHeader().SetCount((ushort)reader.ReadInt16());
		// The saved position is restored, so the caller's reader stays where it was.
		reader.BaseStream.Position = position;
	}
}
