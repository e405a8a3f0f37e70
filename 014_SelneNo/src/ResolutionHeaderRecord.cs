/// <summary>
/// Writes version 18 and a fixed integer, then the vertical and the horizontal resolution as ushort
/// dots per metre, each followed by 1, then two zero bytes.
/// </summary>
internal sealed class ResolutionHeaderRecord : ExportWriterBase
{
	public ResolutionHeaderRecord(WriterState state)
		: base(state)
	{
	}

	public override uint GetVersion()
	{
		return 18u;
	}

	public override void WriteTo(BinaryStreamWriter2 writer)
	{
		writer.Write(GetVersion());
		writer.Write(1919251299);
		// A metre has 39.3701 inches, so 96 dpi becomes 3779.53, which the cast truncates to 3779.
		writer.Write((ushort)(context.GetSource().GetImage().VerticalResolution * 39.3701));
		writer.Write((ushort)1);
		writer.Write((ushort)(context.GetSource().GetImage().HorizontalResolution * 39.3701));
		writer.Write((ushort)1);
		writer.Write((byte)0);
		writer.Write((byte)0);
	}
}
