/// <summary>
/// Abstract encoder that produces bytes from a font cache and exposes its text, charset and name.
/// </summary>
internal abstract class ByteEncodingBase
{
	[MarkerAttribute2(true)]
	internal abstract byte[] Encode(FontCacheBase fontCache);

	internal abstract string Text();

	internal abstract string Charset();

	internal abstract string Name();
}
