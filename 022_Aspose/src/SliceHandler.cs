/// <summary>
/// A VersionHandler for format version 2. It reads a big-endian 16-bit count and that many
/// normalized 16-bit values, reports itself sparse, and throws CodecException5 from Render unless
/// the source is Mft2.
/// </summary>
internal sealed class SliceHandler : VersionHandler
{
	public SliceHandler()
	{
	}

	protected override ushort ReadCount(BigEndianReader3 reader)
	{
		return reader.ReadUInt16BigEndian();
	}

	protected override float[] ReadValues(BigEndianReader3 reader, ushort count)
	{
		return reader.ReadNormalizedUInt16s(count);
	}

	protected override void Render()
	{
		if (this.source != ChunkType2.Mft2)
		{
			throw new CodecException5();
		}
	}

	protected override byte GetFormatVersion()
	{
		return 2;
	}

	public override bool IsSparse()
	{
		return true;
	}
}
