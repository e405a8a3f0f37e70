/// <summary>
/// Reads a fixed-layout binary header from an EndianBinaryReader in one pass and maps its option
/// bits to a FontStyle3 value. The constructor reads the stream strictly in sequence, so the reader
/// must be at the start of the header. Version decides how many trailing fields are present.
/// Version 0 ends after Limit, version 1 adds Min and Max, and version 2 or higher also adds Bias
/// through Seed.
/// </summary>
internal sealed class BinaryHeader2
{
	internal ushort Version;
	internal short Level;
	internal ushort Revision;
	internal ushort Sections;
	internal ushort Depth;
	internal short OffsetX;
	internal short OffsetY;
	internal short OffsetZ;
	internal short ScaleX;
	internal short ScaleY;
	internal short ScaleZ;
	internal short RotationX;
	internal short RotationY;
	internal short RotationZ;
	internal short Padding;
	internal short Checksum;
	internal byte[] IdentifierBytes;
	internal uint Timestamp;
	internal uint Offset;
	internal uint Length;
	internal uint Crc;
	internal byte[] KeyBytes;
	internal ushort Options;
	internal ushort ColumnCount;
	internal ushort RowCount;
	internal short ShiftX;
	internal short ShiftY;
	internal short ShiftZ;
	internal ushort Extent;
	internal ushort Limit;
	internal uint Min;
	internal uint Max;
	internal short Bias;
	internal short Gain;
	internal ushort Mask;
	internal ushort Tag;
	internal ushort Seed;

	internal BinaryHeader2(EndianBinaryReader reader)
	{
		// Each read advances the reader, so the reads must stay in exactly this order; swapping
		// two of them misaligns every value that follows.
		this.Version = reader.ReadUInt16();
		this.Level = reader.ReadInt16();
		this.Revision = reader.ReadUInt16();
		this.Sections = reader.ReadUInt16();
		this.Depth = reader.ReadUInt16();
		this.OffsetX = reader.ReadInt16();
		this.OffsetY = reader.ReadInt16();
		this.OffsetZ = reader.ReadInt16();
		this.ScaleX = reader.ReadInt16();
		this.ScaleY = reader.ReadInt16();
		this.ScaleZ = reader.ReadInt16();
		this.RotationX = reader.ReadInt16();
		this.RotationY = reader.ReadInt16();
		this.RotationZ = reader.ReadInt16();
		this.Padding = reader.ReadInt16();
		this.Checksum = reader.ReadInt16();
		this.IdentifierBytes = reader.ReadBytes(10);
		this.Timestamp = reader.ReadUInt32();
		this.Offset = reader.ReadUInt32();
		this.Length = reader.ReadUInt32();
		this.Crc = reader.ReadUInt32();
		this.KeyBytes = reader.ReadBytes(4);
		this.Options = reader.ReadUInt16();
		this.ColumnCount = reader.ReadUInt16();
		this.RowCount = reader.ReadUInt16();
		this.ShiftX = reader.ReadInt16();
		this.ShiftY = reader.ReadInt16();
		this.ShiftZ = reader.ReadInt16();
		this.Extent = reader.ReadUInt16();
		this.Limit = reader.ReadUInt16();
		if (this.Version >= 1)
		{
			this.Min = reader.ReadUInt32();
			this.Max = reader.ReadUInt32();
		}
		else
		{
			this.Min = 0U;
			this.Max = 0U;
		}
		// Below version 2 these five fields are never assigned and keep their default of zero. Min
		// and Max, by contrast, are set to zero explicitly above.
		if (this.Version >= 2)
		{
			this.Bias = reader.ReadInt16();
			this.Gain = reader.ReadInt16();
			this.Mask = reader.ReadUInt16();
			this.Tag = reader.ReadUInt16();
			this.Seed = reader.ReadUInt16();
		}
	}

	/// <summary>
	/// Moves four Options bits to other positions: 1 becomes 2, 2 becomes 4, 16 becomes 8 and 32
	/// becomes 1. All other bits are dropped. For example, Options 0x13 (1|2|16) gives 2|4|8 = 14,
	/// and Options 0x21 gives 2|1 = 3.
	/// </summary>
	internal FontStyle3 BuildFlags()
	{
		var num = 0U;
		if ((this.Options & 1) != 0)
		{
			num = 2U;
		}

		var num2 = num | (((this.Options & 2) != 0) ? 4U : 0U);
		var num3 = num2 | (((this.Options & 16) != 0) ? 8U : 0U);
		return (FontStyle3)(num3 | (((this.Options & 32) != 0) ? 1U : 0U));
	}
}
