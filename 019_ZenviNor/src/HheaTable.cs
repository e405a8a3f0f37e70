using System;

/// <summary>
///     Font horizontal header ('hhea') table.
/// </summary>
internal sealed class HheaTable : StreamWritable
{
	/// <summary>
	///     Table version.
	/// </summary>
	internal uint Version;

	/// <summary>
	///     Typographic ascent.
	/// </summary>
	internal short Ascender;

	/// <summary>
	///     Typographic descent.
	/// </summary>
	internal short Descender;

	/// <summary>
	///     Typographic line gap.
	/// </summary>
	internal short LineGap;

	/// <summary>
	///     Maximum advance width.
	/// </summary>
	internal ushort AdvanceWidthMax;

	/// <summary>
	///     Minimum left side bearing.
	/// </summary>
	internal short MinLeftSideBearing;

	/// <summary>
	///     Minimum right side bearing.
	/// </summary>
	internal short MinRightSideBearing;

	/// <summary>
	///     Maximum extent.
	/// </summary>
	internal short MaxExtent;

	/// <summary>
	///     Caret slope rise.
	/// </summary>
	internal short CaretSlopeRise;

	/// <summary>
	///     Caret slope run.
	/// </summary>
	internal short CaretSlopeRun;

	/// <summary>
	///     Caret offset.
	/// </summary>
	internal short CaretOffset;

	/// <summary>
	///     Reserved.
	/// </summary>
	internal short Reserved1;

	/// <summary>
	///     Reserved.
	/// </summary>
	internal short Reserved2;

	/// <summary>
	///     Reserved.
	/// </summary>
	internal short Reserved3;

	/// <summary>
	///     Reserved.
	/// </summary>
	internal short Reserved4;

	/// <summary>
	///     Metric data format.
	/// </summary>
	internal short MetricDataFormat;

	/// <summary>
	///     Number of horizontal metrics.
	/// </summary>
	internal ushort NumberOfHMetrics;

	/// <summary>
	///     Reads and validates the table.
	/// </summary>
	/// <param name="reader">
	///     The input stream.
	/// </param>
	internal HheaTable(BinaryStreamReader reader)
	{
		this.Version = reader.ReadBigEndianUInt32();
		// 65536 is 0x00010000, version 1.0 in the table's 16.16 fixed-point form; any other
		// version is rejected before the remaining fields are read.
		if (this.Version != 65536)
		{
			throw new NotSupportedException(ResourceStrings2.GetString(-923522167));
		}

		// The fields are read in their fixed on-disk order, each one big-endian; reordering these
		// reads would shift every later field.
		this.Ascender = reader.ReadBigEndianInt16();
		this.Descender = reader.ReadBigEndianInt16();
		this.LineGap = reader.ReadBigEndianInt16();
		this.AdvanceWidthMax = reader.ReadBigEndianUInt16();
		this.MinLeftSideBearing = reader.ReadBigEndianInt16();
		this.MinRightSideBearing = reader.ReadBigEndianInt16();
		this.MaxExtent = reader.ReadBigEndianInt16();
		this.CaretSlopeRise = reader.ReadBigEndianInt16();
		this.CaretSlopeRun = reader.ReadBigEndianInt16();
		this.CaretOffset = reader.ReadBigEndianInt16();
		this.Reserved1 = reader.ReadBigEndianInt16();
		this.Reserved2 = reader.ReadBigEndianInt16();
		this.Reserved3 = reader.ReadBigEndianInt16();
		this.Reserved4 = reader.ReadBigEndianInt16();
		this.MetricDataFormat = reader.ReadBigEndianInt16();
		this.NumberOfHMetrics = reader.ReadBigEndianUInt16();
	}

	/// <summary>
	///     Writes this <see cref="HheaTable" /> instance.
	/// </summary>
	/// <param name="writer">
	///     The output stream.
	/// </param>
	internal override void WriteTo(CadBinaryWriter2 writer)
	{
		// The write order mirrors the read order field for field, so a table read and written back
		// keeps its layout.
		writer.WriteUInt32(this.Version);
		writer.WriteInt16(this.Ascender);
		writer.WriteInt16(this.Descender);
		writer.WriteInt16(this.LineGap);
		// The unsigned advance width is handed to the 16-bit signed writer; the field is two bytes
		// wide either way.
		writer.WriteInt16(this.AdvanceWidthMax);
		writer.WriteInt16(this.MinLeftSideBearing);
		writer.WriteInt16(this.MinRightSideBearing);
		writer.WriteInt16(this.MaxExtent);
		writer.WriteInt16(this.CaretSlopeRise);
		writer.WriteInt16(this.CaretSlopeRun);
		writer.WriteInt16(this.CaretOffset);
		writer.WriteInt16(this.Reserved1);
		writer.WriteInt16(this.Reserved2);
		writer.WriteInt16(this.Reserved3);
		writer.WriteInt16(this.Reserved4);
		writer.WriteInt16(this.MetricDataFormat);
		// NumberOfHMetrics is also written through the 16-bit signed writer, matching its two-byte
		// width in the table.
		writer.WriteInt16(this.NumberOfHMetrics);
	}
}
