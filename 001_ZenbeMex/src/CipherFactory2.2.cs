/*
 * Builds configured cipher transforms. Each method creates an engine, sometimes wraps it in a mode
 * object and then in a buffering or padding cipher, and initialises the outermost object with a
 * direction flag and either a bare KeyParameter or a KeyParameter plus IV inside ByteWrapper2.
 * Buffered and padded ciphers are initialised through IStreamCodec.Process, while bare mode
 * objects use IHashSource.Initialize. Every result is returned wrapped in CipherTransform3, so
 * callers never touch the underlying engine.
 */
using System.Security.Cryptography;
using ZenbeMex;

internal static class CipherFactory2
{
	public static CipherTransform3 CreateBlockCipher(string algorithm, int blockSize, byte[] key, byte[] iv)
	{
		// blockSize is a byte count and is shifted left by 3 to get bits, so 16 becomes 128. That
		// bit count sizes the engine and, in one branch, the mode.
		int bits = blockSize << 3;
		IHashSource engine = new BlockBuffer2(bits);
		IHashSource mode;
		// A match with the table string selects CfbBlockCipherMode using the full block width in
		// bits. Any other value, including null, falls back to CipherFeedbackTransform.
		if (!(algorithm == StringTable2.Lookup(-2076898603)))
		{
			mode = new CipherFeedbackTransform(engine);
		}
		else
		{
			mode = new CfbBlockCipherMode(engine, bits);
		}
		BufferedCipher cipher = new BufferedCipher(mode);
		((IStreamCodec)cipher).Process(false, new ByteWrapper2(new KeyParameter(key), iv));
		return new CipherTransform3((IStreamCodec)cipher);
	}

	public static CipherTransform3 CreateEncryptor(byte[] key)
	{
		// The engine width follows the key length in bits, so a 32-byte key gives 256. The
		// encryptor and decryptor differ only in the flag passed to Process.
		BufferedCipher cipher = new BufferedCipher(new BlockBuffer2(key.Length << 3));
		((IStreamCodec)cipher).Process(false, new KeyParameter(key));
		return new CipherTransform3((IStreamCodec)cipher);
	}

	public static CipherTransform3 CreateDecryptor(byte[] key)
	{
		BufferedCipher cipher = new BufferedCipher(new BlockBuffer2(key.Length << 3));
		((IStreamCodec)cipher).Process(true, new KeyParameter(key));
		return new CipherTransform3((IStreamCodec)cipher);
	}

	public static CipherTransform3 CreateStreamCipher(bool forEncryption, byte[] key, byte[] iv)
	{
		// The mode's bit size comes from the IV length, so a 16-byte IV gives 128. The IV
		// therefore has to be sized before this call.
		CfbBlockCipherMode mode = new CfbBlockCipherMode(new AesEngine(), iv.Length * 8);
		ByteWrapper2 param = new ByteWrapper2(new KeyParameter(key), iv);
		((IHashSource)mode).Initialize(forEncryption, param);
		return new CipherTransform3((IHashSource)mode);
	}

	public static CipherTransform3 CreateCbcCipher(bool forEncryption, byte[] key, byte[] iv)
	{
		// The padded cipher stacks BlockPadding2 over a feedback transform. The direction is
		// chosen by the caller here, unlike the fixed flags in the other factories.
		PaddedCipher cipher = new PaddedCipher(new CipherFeedbackTransform(new BlockCipherEngine2()), new BlockPadding2());
		ByteWrapper2 param = new ByteWrapper2(new KeyParameter(key), iv);
		((IStreamCodec)cipher).Process(forEncryption, param);
		return new CipherTransform3((IStreamCodec)cipher);
	}

	public static CipherTransform3 CreateDesCipher(byte[] key)
	{
		// The structure matches the method above but uses Pkcs7Padding, takes no IV, and passes a
		// fixed true flag.
		PaddedCipher cipher = new PaddedCipher(new CipherFeedbackTransform(new BlockCipherEngine2()), new Pkcs7Padding());
		((IStreamCodec)cipher).Process(true, new KeyParameter(key));
		return new CipherTransform3((IStreamCodec)cipher);
	}

	public static CipherTransform3 CreateKeyedCipher(byte[] key, byte[] iv)
	{
		// No buffering or padding layer is added. The transform is initialised directly with a
		// true flag and returned.
		CipherFeedbackTransform transform = new CipherFeedbackTransform(new BlockCipherEngine2());
		ByteWrapper2 param = new ByteWrapper2(new KeyParameter(key), iv);
		((IHashSource)transform).Initialize(true, param);
		return new CipherTransform3((IHashSource)transform);
	}
}
