/*
 * Produces random values below a modulus. The modulus-and-source Initialize must run before
 * GenerateValue; the other overload always throws.
 */
using System;

internal sealed class RandomKeyGenerator : StreamBase {
	private BigNumber modulus;

	private RandomSource random;

	public RandomKeyGenerator()
	{
	}

	public bool IsSupported
	{
		get
		{
			return false;
		}
	}

	public void Initialize(BigNumber modulus, RandomSource random)
	{
		this.modulus = modulus;
		this.random = random;
	}

	public void Initialize(BigNumber modulus, BigNumber privateValue, byte[] message)
	{
		throw new InvalidOperationException(StringTable.cgza(1246141252));
	}

	public BigNumber GenerateValue()
	{
		int bitLength = modulus.eugp();
		BigNumber candidate;
		// Candidates of the modulus's bit length are redrawn until eugz() is at least 1 and the
		// value is below the modulus.
		do
		{
			candidate = new BigNumber(bitLength, (Random)random);
		}
		while (candidate.eugz() < 1 || candidate.CompareTo(modulus) >= 0);
		return candidate;
	}
}
