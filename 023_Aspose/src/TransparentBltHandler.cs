/*
 * Serializes a transparent-bitmap record. WriteRecord first writes the shared header through
 * BinaryRecord.d, then the RenderState4 fields in a fixed order: source, size, offsets, mask,
 * stride, depth, palette, alpha, transform and counters. Finally it hands the starting position
 * and several of those values to ListWriter, which writes the metadata record.
 */
using System.IO;

internal sealed class TransparentBltHandler : BinaryRecord
{
	public TransparentBltHandler()
	{
	}

	internal override bool WriteRecord(Record2 d, BinaryWriter v)
	{
		// The offset is taken before the header is written, so ListWriter receives the position
		// where this record begins.
		long position = v.BaseStream.Position;
		BinaryRecord.d(d, v);
		RenderState4 state = (RenderState4)d;
		new ChildSerializer().WriteFields(v, state.GetSource());
		v.Write(state.GetWidth());
		v.Write(state.GetHeight());
		v.Write(state.GetOffsetX());
		v.Write(state.GetOffsetY());
		new QuadRecordWriter().WriteFields(v, state.GetMask());
		v.Write(state.GetStride());
		v.Write(state.GetDepth());
		new ListWriter2().xUgiFd(v, state.GetPalette());
		new QuadRecordWriter().WriteFields(v, state.GetAlpha());
		v.Write((uint)state.GetTransform());
		v.Write(state.GetFlags());
		v.Write(state.GetSequence());
		v.Write(state.GetChecksum());
		v.Write(state.GetTimestamp());
		v.Write(state.GetRetries());
		v.Write(state.GetLimit());
		// The transform is narrowed to ushort here, so only its low 16 bits reach ListWriter.
		ListWriter listWriter = new ListWriter(position, state.GetSize(), state.GetFlags(), state.GetSequence(), state.GetChecksum(), state.GetTimestamp(), (Extent)(ushort)(uint)state.GetTransform());
		listWriter.d(v, (Record)state.GetMeta());
		return true;
	}
}
