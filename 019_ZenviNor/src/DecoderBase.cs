/// <summary>
/// Base class whose static Create passes the ColorSpaceTag2 to EntityFactory3. Subclasses implement
/// Initialize and Process, which reads from a BinaryStreamReader6.
/// </summary>
internal abstract class DecoderBase
{
	protected ColorSpaceTag2 source;

	protected uint cacheKey;

	public static DecoderBase Create(ColorSpaceTag2 tag)
	{
		return EntityFactory3.Create(tag);
	}

	public abstract void Process(BinaryStreamReader6 reader);

	protected abstract void Initialize();
}
