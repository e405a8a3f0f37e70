/*
 * Handles curve keys for one key type. It derives a shared secret from a private key and a peer
 * public key, decodes and encodes points, and generates key pairs. The constructor resolves the
 * key type through RequireKey, so an unsupported code fails at construction. The agreement value
 * becomes a byte string sized by the builder's field size before provider.CreateKey receives it.
 */
using System;
using System.IO;

internal sealed class EncryptionKeyHelper : IBoundsProvider
{
	protected readonly CipherSettings provider;
	protected readonly Identifier keyHandle;
	protected readonly FontSpecKey keyFactory;

	public EncryptionKeyHelper(CipherSettings provider, Identifier keyHandle)
	{
		this.provider = provider;
		this.keyHandle = keyHandle;
		keyFactory = RequireKey(keyHandle);
	}

	public static KeyResult BuildKey(CipherSettings provider, CurveParams privateKey, CurvePointSource publicKey)
	{
		KeyBuilder builder = new KeyBuilder();
		builder.Init(privateKey);
		BigNumber2 agreement = builder.CalculateAgreement(publicKey);
		// The secret is sized by GetFieldSize rather than by the agreement value's own length.
		byte[] secret = BigMath.ToFixedLengthBytes(builder.GetFieldSize(), agreement);
		return provider.CreateKey(secret);
	}

	public static FontSpecKey RequireKey(Identifier id)
	{
		// Throws ArgumentException when LookupKey returns null for the code.
		return LookupKey(id.GetCode()) ?? throw new ArgumentException(StringTable.GetString(1246218456), StringTable.GetString(1246218429));
	}

	public static FontSpecKey LookupKey(int code)
	{
		// Unsupported codes give null here instead of an exception; RequireKey turns that null
		// into the error.
		if (!KeyTypes.IsSupported(code))
			return null;
		return FontSpecKey.FromFontName(KeyTypes.GetName(code));
	}

	public KeyResult Create(CurveParams privateKey, CurvePointSource publicKey)
	{
		return BuildKey(provider, privateKey, publicKey);
	}

	public IByteBuffer3 GetBounds()
	{
		return new AdapterImpl(this);
	}

	public TreeNode4 ParseKey(byte[] data)
	{
		return keyFactory.GetLanguage().Decode(data);
	}

	public CurvePointSource ParseRecord(byte[] data)
	{
		try
		{
			// An IOException passes through unchanged. Any other failure while decoding or
			// building the point is wrapped in ErrorCodeException with code 47.
			return new CurvePointSource(ParseKey(data), keyFactory);
		}
		catch (IOException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw new ErrorCodeException(47, ex);
		}
	}

	public byte[] SerializeKey(TreeNode4 point)
	{
		return point.GetEncoded(false);
	}

	public byte[] SerializeRecord(CurvePointSource key)
	{
		return SerializeKey(key.GetPoint());
	}

	public KeyPair3 CreateReader()
	{
		CurveKeyGenerator generator = new CurveKeyGenerator();
		// The generator takes its randomness from the provider passed to the constructor.
		generator.Configure(new KeyReaderImpl(keyFactory, provider.GetRandom()));
		return generator.CreateKeyPair();
	}
}
