/// <summary>
/// Stores a layout's random source. BuildResult then wraps it in a new key block and key pair.
/// </summary>
internal sealed class SourceBinding : BuilderBase
{
	private RandomSource3 random;

	public void SetSource(BitLayout layout)
	{
		random = layout.GetRandom();
	}

	public KeyPair BuildResult()
	{
		KeyBlock2 keyBlock = new KeyBlock2(random);
		return new KeyPair(keyBlock.GetKeyHandle(), keyBlock);
	}
}
