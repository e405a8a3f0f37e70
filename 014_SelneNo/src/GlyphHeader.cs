/// <summary>
/// Plain container for version bytes, flags and four byte arrays.
/// </summary>
internal sealed class GlyphHeader
{
	public byte majorVersion;

	public byte minorVersion;

	public byte[] keyBytes;

	public byte[] valueBytes;

	public byte[] lengthBytes;

	public byte[] checkBytes;

	public byte flags;
}
