/// <summary>
/// Reads a fixed-layout header of eight unsigned then four signed 16-bit values, in that order,
/// into a new ImageHeader4 and returns it.
/// </summary>
internal sealed class HeaderReader7:RecordReaderBase
{
	public HeaderReader7()
	{
	}
	
	internal override Record4 ReadHeader(System.IO.BinaryReader br)
	{
		ImageHeader4 dc = new ImageHeader4();
		dc.d(br.ReadUInt16());
		dc.d((FieldType)br.ReadUInt16());
		dc.d((Compression3)br.ReadUInt16());
		dc.v(br.ReadUInt16());
		dc.c(br.ReadUInt16());
		dc.t(br.ReadUInt16());
		dc.n(br.ReadUInt16());
		dc.B(br.ReadUInt16());
		dc.d(br.ReadInt16());
		dc.v(br.ReadInt16());
		dc.c(br.ReadInt16());
		dc.t(br.ReadInt16());
		return dc;
	}
}
