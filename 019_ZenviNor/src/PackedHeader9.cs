using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a packed file header.
/// </summary>
internal struct PackedHeader9 : RecordBase6
{
    /// <summary>
    /// The page record
    /// </summary>
    private FlaggedRecord page;

    /// <summary>
    /// The version
    /// </summary>
    public ushort Version;

    /// <summary>
    /// The flags
    /// </summary>
    public ushort Flags;

    /// <summary>
    /// The data offset
    /// </summary>
    public uint DataOffset;

    /// <summary>
    /// The directory
    /// </summary>
    public Point3D4 Directory;

    /// <summary>
    /// The mapping
    /// </summary>
    public Point2D3 Mapping;

    /// <summary>
    /// The minimum bounds
    /// </summary>
    public Point3D2 MinBounds;

    /// <summary>
    /// The maximum bounds
    /// </summary>
    public Point3D2 MaxBounds;

    /// <summary>
    /// The reserved value
    /// </summary>
    public ushort Reserved;

    /// <summary>
    /// The items count
    /// </summary>
    public uint ItemCount;

    /// <summary>
    /// The item flags
    /// </summary>
    public ushort ItemFlags;

    /// <summary>
    /// The items
    /// </summary>
    public Point2D6[] Items;

    /// <summary>
    /// The primary name
    /// </summary>
    public string PrimaryName;

    /// <summary>
    /// The secondary name
    /// </summary>
    public string SecondaryName;

    /// <summary>
    /// The records
    /// </summary>
    public ColorTable2[] Records;

    /// <summary>
    /// Gets the page record.
    /// </summary>
    [SpecialName]
    public FlaggedRecord GetPage()
    {
		ref PackedHeader9 val = ref this;
		return val.page;
	}

    /// <summary>
    /// Sets the page record.
    /// </summary>
    private void  SetPage(FlaggedRecord value)
    {
		page = value;
	}

    /// <summary>
    /// Reads the file header.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The header.</returns>
    public PackedHeader9 Read(BinaryReader reader)
    {
		// The page record is read first because the record list at the end is read with it.
		SetPage(default(FlaggedRecord).ReadFrom(reader));
		Version = reader.ReadUInt16();
		Flags = reader.ReadUInt16();
		DataOffset = reader.ReadUInt32();
		// Only version 4 carries the reserved word, item count, item flags and items; other
		// versions go straight to the records and leave Items null.
		switch (Version)
		{
		case 4:
			Reserved = reader.ReadUInt16();
			ItemCount = reader.ReadUInt32();
			ItemFlags = reader.ReadUInt16();
			List<Point2D6> items = new List<Point2D6>();
			// ItemCount comes from the file and is trusted as is, so a large value reads until the
			// stream ends.
			for (uint i = 0; i < ItemCount; i++)
			{
				items.Add(default(Point2D6).ReadFrom(reader));
			}
			Items = items.ToArray();
			break;
		}
		Records = RecordReader7.ReadRecords(reader, GetPage(), false);
		PrimaryName = RecordReader7.FindValue(Records, NameKey2.bmnj);
		SecondaryName = RecordReader7.FindValue(Records, NameKey2.bmnk);
		// Returns a copy of this struct; callers must use the returned value to see the fields
		// read.
		return this;
	}
}
