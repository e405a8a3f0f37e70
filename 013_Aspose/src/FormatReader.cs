/// <summary>
/// Paletted reader variant: it reads the palette size with kmf and the entries with v, throws
/// InvalidSignatureException unless fuo equals ChunkType.Mft2, reports 2 channels and returns true
/// from yJiFv.
/// </summary>
internal sealed class FormatReader : PalettedImageReader
{
	public FormatReader()
	{
	}

	protected override ushort ReadPaletteSize(BinaryStreamReader reader)
	{
		return reader.kmf();
	}

	protected override float[] ReadPaletteEntries(BinaryStreamReader reader, ushort count)
	{
		return reader.v(count);
	}

	protected override void ValidateSignature()
	{
		if (fuo != ChunkType.Mft2)
		{
			throw new InvalidSignatureException();
		}
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	protected override byte ReadChannelCount()
	{
		return 2;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool yJiFv()
	{
		return true;
	}
}
