/*
 * Writes a RenderState2 record in this order: the base fields through BinaryRecord.d, the display
 * mode through ChildSerializer, fourteen scalar fields, then the source record through a
 * ListWriter. That ListWriter is built from the start position and several of the same values. The
 * method always returns true.
 */
using System.IO;

internal sealed class LayoutSerializer : BinaryRecord
{
	public LayoutSerializer()
	{
	}

	internal override bool gU4iFd(Record2 record, BinaryWriter writer)
	{
		// Captured before any bytes of this record are written, then passed to ListWriter.
		long							position				= writer.BaseStream.Position;
		BinaryRecord.d(record, writer);
		RenderState2								state				= (RenderState2)record;
		new ChildSerializer().LUFiFd(writer, state.GetDisplayMode());
		writer.Write(state.GetWidth());
		writer.Write(state.GetHeight());
		writer.Write(state.GetDepth());
		writer.Write(state.GetOffsetX());
		writer.Write(state.GetOffsetY());
		writer.Write(state.GetPitch());
		writer.Write(state.GetFlags());
		writer.Write(state.GetHandle());
		writer.Write(state.GetTimeout());
		writer.Write(state.GetLimit());
		writer.Write((uint)state.GetTarget());
		writer.Write(RasterOpTable.GetCode(state.GetFilter()));
		writer.Write(state.GetIndex());
		writer.Write(state.GetCount());

		ListWriter list = new ListWriter(position, state.GetSize(), state.GetFlags(), state.GetHandle(), state.GetTimeout(), state.GetLimit(), (Extent)(ushort)(uint)state.GetTarget());
		list.d(writer, (Record)state.GetSource());
		return true;
	}
}
