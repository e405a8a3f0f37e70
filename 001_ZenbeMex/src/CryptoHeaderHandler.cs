/// <summary>
/// Derives key material and builds the authenticated block and the encryption header from it.
/// </summary>
internal sealed class CryptoHeaderHandler : CipherProviderBase
{
	private RandomSource mRandom;
	private CryptoContext3 mContext;

	public CryptoHeaderHandler()
	{
	}

	/// <summary>
	/// Must run before Derive or DeriveFromKeys, because both use the context set here. The data
	/// must implement ICryptoContextProvider, or the cast throws.
	/// </summary>
	public void Initialize(BitmapData2 data)
	{
		mRandom = data.GetRandom();
		mContext = ((ICryptoContextProvider)data).GetContext();
	}

	/// <summary>
	/// Generates the six key parts with the stored random source.
	/// </summary>
	public KeyPair3 Derive()
	{
		byte[] part1, part2, part3, part4, part5, part6;
		mContext.GetKeyDerivation().WithRandom(mRandom).Generate(out part1, out part2, out part3, out part4, out part5, out part6);
		return CreateKeyPair(mContext, part1, part2, part3, part4, part5, part6);
	}

	internal KeyPair3 DeriveFromKeys(byte[] firstKey, byte[] secondKey)
	{
		byte[] part1, part2, part3, part4, part5, part6;
		// Produces the parts from the two supplied keys, with no random source.
		mContext.GetKeyDerivation().WithRandom((RandomSource)null).Generate(firstKey, secondKey, out part1, out part2, out part3, out part4, out part5, out part6);
		return CreateKeyPair(mContext, part1, part2, part3, part4, part5, part6);
	}

	private static KeyPair3 CreateKeyPair(CryptoContext3 context, byte[] part1, byte[] part2, byte[] part3, byte[] part4, byte[] part5, byte[] part6)
	{
		// Parts 1 and 2 go into both the authenticated block and the header, so the two objects
		// hold the same pair. The header also takes parts 3 to 6 in Derived mode.
		return new KeyPair3(
			new AuthenticatedBlock(context, part1, part2),
			new EncryptionHeader(context, part3, part4, part5, part1, part2, part6, EncryptionHeader.HeaderMode.Derived));
	}
}
