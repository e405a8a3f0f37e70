/// <summary>
/// Colour record holding three 16.16 fixed-point components.
/// </summary>
internal sealed class ColorRecord : ChannelSetBase
{
	private Point3F color;

	public ColorRecord()
	{
	}

	public override void Render(BigEndianReader2 reader)
	{
		Source = (HeaderMagic)reader.ReadUInt32();
		// Reset throws when the source tag is not Pelvilia, so the fields after it are read only for
		// matching records.
		Reset();
		Depth = reader.ReadUInt32();
		// A 16.16 value of 65536 gives 1.0, and the signed cast lets negative components survive.
		color.X = (int)reader.ReadUInt32() / 65536f;
		color.akpo = (int)reader.ReadUInt32() / 65536f;
		color.Z = (int)reader.ReadUInt32() / 65536f;
	}

	protected override void Reset()
	{
		if (Source != HeaderMagic.Pelvilia)
		{
			throw new RecordParseException();
		}
	}

	public Point3F GetColor()
	{
		return color;
	}
}
