/*
 * Reads and writes a viewport entry's extra fields. The header part holds a render mode byte; the
 * view part holds two bits, the UCS origin and axes, the elevation and the UCS type.
 */
using ZenviNor.FileFormats.Cad.CadEnums;

internal class VportTableWriter3 : ViewportTableEntry2
{
	protected override void ReadHeaderExtension()
	{
		GetViewport().RenderMode = (RendermodeType)ReadByteField2();
	}
	protected override void ReadViewExtension()
	{
		// These two bits are read and discarded, and the writer emits false for both, so their
		// values do not round-trip.
		ReadBit();
		ReadBit();
		Read3DPointInto(GetViewport().UcsOrigin);
		Read3DPointInto(GetViewport().UcsXaxis);
		Read3DPointInto(GetViewport().UcsYaxis);
		GetViewport().Elevation = ReadDoubleField();
		GetViewport().UcsType = ReadShort();
	}
	protected override void WriteHeaderExtension()
	{
		WriteByteField((byte)GetViewport().RenderMode);
	}
	protected override void WriteViewExtension()
	{
		reader.WriteBit(false);
		reader.WriteBit(false);
		reader.Write3DPoint(GetViewport().UcsOrigin);
		reader.Write3DPoint(GetViewport().UcsXaxis);
		reader.Write3DPoint(GetViewport().UcsYaxis);
		reader.WriteDouble(GetViewport().Elevation);
		reader.WriteShort(GetViewport().UcsType);
	}
}
