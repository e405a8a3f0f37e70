/// <summary>
/// Pairs a key with an IV; the IV defaults to ArrayHelper.EmptyBytes.
/// </summary>
internal sealed class CipherSettings2
{
	internal ElementKind2 key;
	internal byte[] iv = ArrayHelper.EmptyBytes;

	internal CipherSettings2()
	{
	}

	internal CipherSettings2(ElementKind2 key, byte[] iv)
	{
		this.key = key;
		this.iv = iv;
	}
}
