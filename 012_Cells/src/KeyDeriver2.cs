/*
 * Derives a key from the base class's value. That value is resized to a fixed byte length and
 * packed with the algorithm identifier and size into a BlockStreamCipher. The cipher is handed to
 * stream, and keySize/8 bytes are read back from it.
 */
using System;

#pragma warning disable 1591

internal sealed class KeyDeriver2 : KeyGeneratorBase
{
	private readonly string algorithm;
	
	private readonly BlockStreamBase stream;
	
	public KeyDeriver2(string algorithm, BlockStreamBase stream)
	{
		if (algorithm == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188408946));
		}
		if (stream == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188408941));
		}
		this.algorithm = algorithm;
		this.stream = stream;
	}

	public override BigNumber2 Derive(CipherParameters parameters)
	{
		BigNumber2 secret = base.Derive(parameters);
		// The registry value is treated as bits: 256 gives a 32-byte key.
		int keySize = TypeRegistry2.GetIdFromName(algorithm);
		BlockStreamCipher cipher = new BlockStreamCipher(new ObjectIdentifier(algorithm), keySize, FitToFieldLength(secret));
		stream.rry((BinaryBase) cipher);
		byte[] key = new byte[keySize / 8];
		stream.rry(key, 0, key.Length);
		return new BigNumber2(1, key);
	}
	
	private byte[] FitToFieldLength(BigNumber2 value)
	{
		// The target length comes from ByteLengthHelper applied to the CryptoProvider value,
		// independent of the secret itself.
		int length = ByteLengthHelper.ByteCountFromLength(CryptoProvider.aeqy().auec().cagx());
		return ByteLengthHelper.FitToLength(value, length);
	}
}
