/*
 * Cuts the offered cipher suites down to a fixed set of six codes. When the chosen suite passes
 * BlobStorage's range check, it derives a session key from key bytes that were read out of the
 * handshake extensions. ProcessExtensions must run before SelectCipherSuite, because the
 * derivation reads the ServerKeyBytes that ProcessExtensions stores. GetSessionKey then returns
 * whatever SelectCipherSuite derived, or null if no suite in range was chosen.
 */
using System.Collections.Generic;

internal sealed class CipherSuiteHandshake : FormatProviderBase
{
	protected readonly IBinaryDecoder KeyExchange;

	private static readonly int[] SupportedCipherSuites = new int[6] { 49186, 49183, 49185, 49182, 49184, 49181 };

	protected byte[] ServerKeyBytes;

	protected PackedResource SessionKey;

	public CipherSuiteHandshake(IBitSetReader reader, IBinaryDecoder keyExchange)
		: base(reader)
	{
		KeyExchange = keyExchange;
	}

	protected IDataCodec CreateEphemeralKeyExchange()
	{
		throw new CodecException2(80);
	}

	protected IDataCodec CreateStaticKeyExchange()
	{
		throw new CodecException2(80);
	}

	protected override EffectFormat[] GetSignatureSchemes()
	{
		return EffectFormat.DefaultSet.ToArray();
	}

	protected override int[] GetCipherSuites()
	{
		// Keeps only the suites that were both offered and listed in SupportedCipherSuites.
		return ArrayHelper.Intersect(GetOfferedCipherSuites(), SupportedCipherSuites);
	}

	public override void ProcessExtensions(IDictionary<int, byte[]> extensions)
	{
		base.ProcessExtensions(extensions);
		ServerKeyBytes = BlobStorage.LoadFromDictionary(extensions);
	}

	public override int SelectCipherSuite()
	{
		int cipherSuite = base.SelectCipherSuite();
		if (BlobStorage.IsCodeInRange(cipherSuite))
		{
			if (ServerKeyBytes != null)
			{
				SessionKey = KeyExchange.Derive(ServerKeyBytes);
			}
			// A suite in range with no key, either because no key bytes came in the extensions or
			// because Derive returned null, fails with code 115 instead of going on without a
			// session key.
			if (SessionKey == null)
			{
				throw new CodecException2(115);
			}
		}
		return cipherSuite;
	}

	public override IResultProvider GetKeyExchangeProvider()
	{
		// Algorithm 21 gives no provider, and any code other than 21, 22 or 23 fails with code 80.
		switch (SecurityManager.GetInstance().GetKeyExchangeAlgorithm())
		{
		case 21:
			return null;
		case 22:
			return CreateEphemeralKeyExchange();
		case 23:
			return CreateStaticKeyExchange();
		default:
			throw new CodecException2(80);
		}
	}

	public override PackedResource GetSessionKey()
	{
		return SessionKey;
	}
}
