/*
 * Writes a FileHeader4 context to a binary stream in a fixed order: base entry data, a counted
 * array, a run of header values, a mapped raster-operation code, then a trailing section built
 * from the start position and several header values. HeaderSlots holds six short values linked to
 * a parent state through get/set method pairs.
 */
using System.IO;

internal sealed class RecordWriter8 : EntryWriterBase
{
	public RecordWriter8()
	{
	}

	internal override bool Serialize(ReadContext context, BinaryWriter writer)
	{
		// Captured before anything is written, then passed to SectionWriter.
		long position = writer.BaseStream.Position;
		EntryWriterBase.d(context, writer);
		// The cast through object throws InvalidCastException when the context is not a
		// FileHeader4.
		FileHeader4 header = (FileHeader4)(object)context;
		new CountedArrayWriter().jUFiFd(writer, header.d());
		writer.Write(header.mjg());
		writer.Write(header.v());
		writer.Write(header.c());
		writer.Write(header.t());
		writer.Write(header.n());
		writer.Write(header.B());
		writer.Write(header.mjh());
		writer.Write(header.mjl());
		writer.Write(header.mjm());
		writer.Write(header.mjn());
		writer.Write((uint)header.mji());
		// Writes the code from RasterOperationMap, not the raw value.
		writer.Write(RasterOperationMap.GetCode(header.mjj()));
		writer.Write(header.b());
		writer.Write(header.m());
		// Casting through uint to ushort keeps only the low 16 bits, so 0x10001 becomes 1.
		new SectionWriter(position, header.GetSize(), header.mjh(), header.mjl(), header.mjm(), header.mjn(), (ImageFormat4)(ushort)(uint)header.mji()).d(writer, (Record4)header.mjk());
		return true;
	}
}
internal sealed class HeaderSlots : ParentState
{
	private short slot1;

	private short slot2;

	private short slot3;

	private short slot4;

	private short slot5;

	private short slot6;

	internal HeaderSlots(ParentState parent)
		: base(parent)
	{
	}

	internal short Slot1()
	{
		return slot1;
	}

	internal void Slot1(short value)
	{
		slot1 = value;
	}

	internal short Slot2()
	{
		return slot2;
	}

	internal void Slot2(short value)
	{
		slot2 = value;
	}

	internal short Slot3()
	{
		return slot3;
	}

	internal void Slot3(short value)
	{
		slot3 = value;
	}

	internal short Slot4()
	{
		return slot4;
	}

	internal void Slot4(short value)
	{
		slot4 = value;
	}

	internal short Slot5()
	{
		return slot5;
	}

	internal void Slot5(short value)
	{
		slot5 = value;
	}

	internal short Slot6()
	{
		return slot6;
	}

	internal void Slot6(short value)
	{
		slot6 = value;
	}
}
