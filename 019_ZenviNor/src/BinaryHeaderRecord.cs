/*
 * Deserializes a header block from a BinaryReader by reading its fields one after another in a
 * fixed order. The read starts with a FlaggedRecord page header and ends with a variable list of
 * records read through RecordReader7.ReadRecords, which is given that same page header. ReadFrom
 * fills this instance in place and returns it, so a call can be chained from construction.
 */
using System.IO;

internal sealed class BinaryHeaderRecord : RecordBase6
{
	private FlaggedRecord page;
	public SectionHeader Prologue;
	public uint VersionMajor;
	public uint VersionMinor;
	public uint Timestamp;
	public uint CreatorId;
	public uint RecordCount;
	public uint TableOffset;
	public uint TableLength;
	public uint IndexOffset;
	public uint IndexLength;
	public uint DataOffset;
	public uint DataLength;
	public uint DataExtra;
	public ushort FormatCode;
	public ushort FormatFlags;
	public uint SectionCount;
	public Point3D4 LeftBound;
	public Point3D4 RightBound;
	public ushort MinorCode;
	public ushort MajorCode;
	public uint ExtraA;
	public uint ExtraB;
	public uint ExtraC;
	public uint ExtraD;
	public uint ExtraE;
	public uint ExtraF;
	public uint ExtraG;
	public double ScaleX;
	public double ScaleY;
	public double[] Coefficients;
	public uint SlotOne;
	public uint SlotTwo;
	public uint SlotThree;
	public uint SlotFour;
	public uint SlotFive;
	public uint SlotSix;
	public uint SlotSeven;
	public uint SlotEight;
	public string Label;
	public ColorTable2[] Items;
	public FlaggedRecord GetPage()
	{
		return this.page;
	}
	private void SetPage(FlaggedRecord value)
	{
		this.page = value;
	}
	/// <summary>
	/// The order of reads defines the byte layout, so moving, adding or removing a read shifts
	/// every later field. BinaryReader reads integers and doubles little-endian, so the twelve uint
	/// fields from VersionMajor to DataExtra take 48 bytes.
	/// </summary>
	public BinaryHeaderRecord ReadFrom(BinaryReader reader)
	{
		FlaggedRecord header = default(FlaggedRecord);
		// The value ReadFrom returns is what gets stored, not the default local; the record list
		// read at the end depends on it.
		this.SetPage(header.ReadFrom(reader));
		SectionHeader prologue = default(SectionHeader);
		this.Prologue = prologue.Read(reader);
		this.VersionMajor = reader.ReadUInt32();
		this.VersionMinor = reader.ReadUInt32();
		this.Timestamp = reader.ReadUInt32();
		this.CreatorId = reader.ReadUInt32();
		this.RecordCount = reader.ReadUInt32();
		this.TableOffset = reader.ReadUInt32();
		this.TableLength = reader.ReadUInt32();
		this.IndexOffset = reader.ReadUInt32();
		this.IndexLength = reader.ReadUInt32();
		this.DataOffset = reader.ReadUInt32();
		this.DataLength = reader.ReadUInt32();
		this.DataExtra = reader.ReadUInt32();
		this.FormatCode = reader.ReadUInt16();
		this.FormatFlags = reader.ReadUInt16();
		this.SectionCount = reader.ReadUInt32();
		Point3D4 leftBound = default(Point3D4);
		this.LeftBound = leftBound.ReadFrom(reader);
		Point3D4 rightBound = default(Point3D4);
		this.RightBound = rightBound.ReadFrom(reader);
		this.MinorCode = reader.ReadUInt16();
		this.MajorCode = reader.ReadUInt16();
		this.ExtraA = reader.ReadUInt32();
		this.ExtraB = reader.ReadUInt32();
		this.ExtraC = reader.ReadUInt32();
		this.ExtraD = reader.ReadUInt32();
		this.ExtraE = reader.ReadUInt32();
		this.ExtraF = reader.ReadUInt32();
		this.ExtraG = reader.ReadUInt32();
		this.ScaleX = reader.ReadDouble();
		this.ScaleY = reader.ReadDouble();
		// A new four-element array is allocated on every call, so exactly 32 bytes of doubles
		// follow the two scale factors.
		this.Coefficients = new double[4];
		for (int i = 0; i < 4; i++)
		{
			this.Coefficients[i] = reader.ReadDouble();
		}
		this.SlotOne = reader.ReadUInt32();
		this.SlotTwo = reader.ReadUInt32();
		this.SlotThree = reader.ReadUInt32();
		this.SlotFour = reader.ReadUInt32();
		this.SlotFive = reader.ReadUInt32();
		this.SlotSix = reader.ReadUInt32();
		this.SlotSeven = reader.ReadUInt32();
		this.SlotEight = reader.ReadUInt32();
		// The trailing records come last and are read with the page header stored at the start, so
		// this step must stay after all fixed fields.
		this.Items = RecordReader7.ReadRecords(reader, this.GetPage(), false);
		return this;
	}
}
