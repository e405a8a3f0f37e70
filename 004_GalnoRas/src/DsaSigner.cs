using System;

/// <summary> DSA signer.
/// </summary>
internal sealed class DsaSigner : SignerBase2
{
	public string AlgorithmName
	{
		get
		{
			return "DSA";
		}
	}

	private KeyedComparable key;
	private RandomSource2 random;

	/// <summary> Initialise the DSA Signer.</summary>
	/// <param name="forSigning">true for signing false for verification</param>
	/// <param name="parameters">the parameters to apply to the signer.</param>
	public void Initialize(bool forSigning, ICipherParameters parameters)
	{
		if (forSigning)
		{
			// A RandomPair supplies both the random source and the key. Otherwise a new
			// RandomSource2 is used.
			if (parameters is RandomPair)
			{
				RandomPair rParam = (RandomPair) parameters;
				this.random = rParam.GetSecondaryRandom();
				parameters = rParam.GetPrimaryRandom();
			}
			else
			{
				this.random = new RandomSource2();
			}

			if (!(parameters is KeyComparison))
				throw new InvalidKeyException2("DSA private key required for signing");

			// The stored key type fixes the mode. GenerateSignature casts the key to KeyComparison
			// and VerifySignature casts it to DeltaStep, so calling the other method throws
			// InvalidCastException.
			this.key = (KeyComparison) parameters;
		}
		else
		{
			if (!(parameters is DeltaStep))
				throw new InvalidKeyException2("DSA public key required for verification");

			this.key = (DeltaStep) parameters;
		}
	}

	/// <summary> Generate a signature for the given message using the key we were
	/// initialised with.
	/// </summary>
	/// <param name="message">the message that will be verified later.
	/// </param>
	public BigNumber[] GenerateSignature(byte[] message)
	{
		CompositeKey2 parameters = key.GetKey();
		BigNumber q = parameters.GetSecondKey();
		// The message becomes a positive integer from at most q's byte length. CalculateE shows
		// the truncation.
		BigNumber m = CalculateE(q, message);
		BigNumber k;

		do
		{
			// k is drawn with q's bit length and redrawn until k < q.
			k = new BigNumber(q.BitLength, random);
		}
		while (k.CompareTo(q) >= 0);

		// r = (GetThirdKey()^k mod p) mod q, where p is GetFirstKey().
		BigNumber r = parameters.GetThirdKey().ModPow(k, parameters.GetFirstKey()).Mod(q);

		// s = k⁻¹ · (m + x · r) mod q, where x comes from GetKey2() of the signing key.
		k = k.ModInverse(q).Multiply(
			m.Add(((KeyComparison) key).GetKey2().Multiply(r)));

		BigNumber s = k.Mod(q);

		return new BigNumber[] { r, s };
	}

	/// <summary>
	/// Verify the signature against the message we received with the key we were initialised with.
	/// </summary>
	/// <param name="message">the message that was supposed to have been signed.</param>
	/// <param name="r">the r value of the signature.</param>
	/// <param name="s">the s value of the signature.</param>
	/// <returns> true if the signature verified false otherwise.</returns>
	public bool VerifySignature(byte[] message, BigNumber r, BigNumber s)
	{
		CompositeKey2 parameters = key.GetKey();
		BigNumber q = parameters.GetSecondKey();
		BigNumber m = CalculateE(q, message);

		// r and s must each lie in 1..q-1. This is checked before any modular arithmetic, which
		// also keeps ModInverse off zero.
		if (r.SignValue <= 0 || q.CompareTo(r) <= 0)
		{
			return false;
		}

		if (s.SignValue <= 0 || q.CompareTo(s) <= 0)
		{
			return false;
		}

		BigNumber w = s.ModInverse(q);

		BigNumber u1 = m.Multiply(w).Mod(q);
		BigNumber u2 = r.Multiply(w).Mod(q);

		BigNumber p = parameters.GetFirstKey();
		u1 = parameters.GetThirdKey().ModPow(u1, p);
		u2 = ((DeltaStep) key).GetPublicValue().ModPow(u2, p);

		// The signature is valid only when ((g^u1 · y^u2) mod p) mod q equals r.
		BigNumber v = u1.Multiply(u2).Mod(p).Mod(q);

		return v.Equals(r);
	}

	private BigNumber CalculateE(BigNumber n, byte[] message)
	{
		// Only the leftmost bytes are used. For a 160-bit q, a 32-byte message keeps its first 20
		// bytes.
		int length = Math.Min(message.Length, n.BitLength / 8);
		return new BigNumber(1, message, 0, length);
	}
}
