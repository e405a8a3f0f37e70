/*
 * Turns the value from the base Peek into key bytes. The value is fitted to a fixed byte length
 * and wrapped in a cipher object with the algorithm identifier and a size looked up from the
 * algorithm name. That object is passed to the derivation stream, and keySize/8 bytes read back
 * from the stream become the result.
 */
using System;

internal sealed class PasswordCipherTransform : CharacterMapLookup
{
	private readonly string algorithm;

	private readonly BlockStreamBase derivation;

	public PasswordCipherTransform(string algorithm, BlockStreamBase derivation)
	{
		if (algorithm == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188409083));
		}
		if (derivation == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188409074));
		}
		this.algorithm = algorithm;
		this.derivation = derivation;
	}

	public override BigNumber2 Peek(CipherParameters parameters)
	{
		BigNumber2 agreement = base.Peek(parameters);
		int keySize = TypeRegistry2.GetIdFromName(algorithm);
		BlockStreamCipher cipher = new BlockStreamCipher(new ObjectIdentifier(algorithm), keySize, ToFixedBytes(agreement));
		derivation.rry(cipher);
		// keySize is a bit count, so a size of 256 reads 32 bytes; integer division drops any
		// remainder below 8 bits.
		byte[] keyBytes = new byte[keySize / 8];
		derivation.rry(keyBytes, 0, keyBytes.Length);
		return new BigNumber2(1, keyBytes);
	}

	private byte[] ToFixedBytes(BigNumber2 value)
	{
		int length = ByteLengthHelper.ByteCountFromBits(Typeface.auec().cagx());
		return ByteLengthHelper.FitToLength(value, length);
	}
}
