/*
 * Holds a fixed-layout record of scale, angle, origin, magic, flags, units per em, two Mac
 * timestamps, a bounding box and several 16-bit fields. One constructor fills defaults for a newly
 * built font; the other takes a tag, offset and length so that ReadFields can load the fields from
 * the data start. ReadDecompressedData writes the same fields back in the same order when the
 * record is stream backed and scale is 1, and otherwise defers to the base.
 */
using System;

using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class ImageHeaderRecord2 : DataBlock4 {
	float scale;
	ushort flags;
	float angle;
	uint xOrigin;
	uint magic;
	uint unitsPerEm;
	DateTime createdAt;
	DateTime modifiedAt;
	short left;
	short top;
	short right;
	short bottom;
	ushort reserved;
	ushort stride;
	short padA;
	short padB;
	short padC;

	/// <summary>
	/// Defaults give a 2048-unit em with the bounding box running from 0,0 to the em size, and both
	/// timestamps set to the current local time.
	/// </summary>
	internal ImageHeaderRecord2(FontFile font, TrueTypeFont trueTypeFont) : base(font, trueTypeFont) {
		scale = 1;
		flags = 0;
		angle = 0;
		xOrigin = 0;
		magic = 0x5F0F3CF5;
		unitsPerEm = 2048;
		createdAt = DateTime.Now;
		modifiedAt = DateTime.Now;
		left = 0;
		top = 0;
		// Cast from the uint unitsPerEm; 2048 fits in a short unchanged.
		right = (short)unitsPerEm;
		bottom = (short)unitsPerEm;
		reserved = 0;
		stride = 6;
		padA = 0;
		padB = 1;
		padC = (0);
	}

	internal ImageHeaderRecord2(LayoutContext context, uint tag, uint offset, uint length) : base(context, tag, offset, length) { }

	public static string GetRecordName() {
		return StringTable.GetString(1523050792);
	}

	public float GetScale() {
		return scale;
	}

	public ushort GetFlags() {
		return flags;
	}

	internal void SetFlags(ushort value) {
		flags = value;
	}

	public float GetAngle() {
		return angle;
	}

	internal void SetAngle(float value) {
		angle = value;
	}

	public uint GetXOrigin() {
		return xOrigin;
	}

	public uint GetMagic() {
		return magic;
	}

	public uint GetUnitsPerEm() {
		return unitsPerEm;
	}

	internal void SetUnitsPerEm(uint value) {
		unitsPerEm = value;
	}

	public DateTime GetCreatedAt() {
		return createdAt;
	}

	public DateTime GetModifiedAt() {
		return modifiedAt;
	}

	public short GetLeft() {
		return left;
	}

	internal void SetLeft(short value) {
		left = value;
	}

	public short GetTop() {
		return top;
	}

	internal void SetTop(short value) {
		top = value;
	}

	public short GetRight() {
		return right;
	}

	internal void SetRight(short value) {
		right = value;
	}

	public short GetBottom() {
		return bottom;
	}

	internal void SetBottom(short value) {
		bottom = value;
	}

	public ushort GetReserved() {
		return reserved;
	}

	internal void SetReserved(ushort value) {
		reserved = value;
	}

	public ushort GetStride() {
		return stride;
	}

	public short GetPadA() {
		return padA;
	}

	internal void SetPadA(short value) {
		padA = value;
	}

	public short GetPadB() {
		return padB;
	}

	internal void SetPadB(short value) {
		padB = value;
	}

	public short GetPadC() {
		return padC;
	}

	/// <summary>
	/// Fields are read in stored order after seeking to the data start, then the base reads its own
	/// part; this order must stay in step with the writer in ReadDecompressedData.
	/// </summary>
	internal override void ReadFields(BigEndianReader5 reader) {
		reader.Seek(GetDataStart());

		scale = reader.ReadFixed32();
		angle = reader.ReadFixed32();
		xOrigin = reader.ReadUInt32();
		magic = reader.ReadUInt32();
		flags = reader.ReadUInt16();
		// Read as 16 bits into a uint field; the writer narrows it back to ushort.
		unitsPerEm = reader.ReadUInt16();
		createdAt = reader.ReadMacTimestamp(true);
		modifiedAt = reader.ReadMacTimestamp(true);
		left = reader.ReadShortValue();
		top = reader.ReadShortValue();
		right = reader.ReadShortValue();
		bottom = reader.ReadShortValue();
		reserved = reader.ReadUInt16();
		stride = reader.ReadUInt16();
		padA = reader.ReadInt16();
		padB = reader.ReadInt16();
		padC = reader.ReadInt16();

		base.ReadFields(reader);
	}

	internal override void ReadDecompressedData(out byte[] data, out uint length, out uint checksum) {
		// Set to 2 * 4 = 8 before either path runs.
		dataLength = 2 * sizeof(uint);

		// Only this path serializes the fields again; PadAndFinish then yields the data, its
		// length and its checksum from the written stream.
		if (IsStreamBacked() && scale == 1) {
			using (var stream = new System.IO.MemoryStream()) {
				using (var writer = new ByteSink(stream, true)) {
					writer.WriteFixed32(scale);
					writer.WriteFixed32(angle);
					writer.WriteOffset(xOrigin);
					writer.WriteOffset(magic);
					writer.WriteUInt16(flags);
					writer.WriteUInt16((ushort)unitsPerEm);
					writer.WriteMacTimestamp(createdAt);
					writer.WriteMacTimestamp(modifiedAt);
					writer.WriteInt16Value(left);
					writer.WriteInt16Value(top);
					writer.WriteInt16Value(right);
					writer.WriteInt16Value(bottom);
					writer.WriteUInt16(reserved);
					writer.WriteUInt16(stride);
					writer.WriteInt16(padA);
					writer.WriteInt16(padB);
					writer.WriteInt16(padC);

					PadAndFinish(writer, stream, out data, out length, out checksum);
				}
			}
		}
		else {
			base.ReadDecompressedData(out data, out length, out checksum);
		}
	}

	internal long dataLength;
}
