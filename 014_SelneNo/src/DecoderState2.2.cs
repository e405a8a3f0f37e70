/// <summary>
/// Plain holder of public decoder state (format, compression, palette, gamma, buffers, planes and
/// row flags) with no behaviour.
/// </summary>
internal sealed class DecoderState2
{
	public byte Format;

	public bool IsCompressed;

	public bool HasAlphaChannel;

	public ushort[] PaletteEntries;

	public ushort[] GammaTable;

	public byte[] RawBuffer;

	public byte Quality;

	public bool IsInterlaced;

	public byte[] Header;

	public byte[][] Planes;

	public byte TransparentIndex;

	public bool[] ValidRows;

	public byte[] Checksum;

	public bool[] UsedEntries;
}
