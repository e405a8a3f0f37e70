/*
 * Implements X25519-style key agreement on Curve25519, where private keys are clamped 32-byte
 * scalars and public keys and shared secrets are 32-byte little-endian u-coordinates.
 * ScalarMultiply runs a Montgomery ladder over projective (X, Z) pairs with the FieldArithmetic5
 * helpers and converts back with a single inversion. TryComputeSharedSecret wraps it with an
 * all-zero check. Public keys come from SizeConstants.ScalarMultiplyBase followed by a coordinate
 * conversion, and InitializeRuntime runs SizeConstants.Precompute.
 */
using System;

internal abstract class CryptoOps
{
	public static bool TryComputeSharedSecret(byte[] privateKey, int privateOffset, byte[] publicKey, int publicOffset, byte[] secret, int secretOffset)
	{
		ScalarMultiply(privateKey, privateOffset, publicKey, publicOffset, secret, secretOffset);
		// Returns false when all 32 output bytes are zero; the secret buffer has already been
		// written in that case.
		return !ByteUtil.IsZero(secret, secretOffset, 32);
	}

	/// <summary>
	/// Little-endian: the bytes 01 02 03 04 decode to 0x04030201.
	/// </summary>
	private static uint DecodeUInt32(byte[] bytes, int offset)
	{
		return (uint)(bytes[offset] | bytes[offset + 1] << 8 | bytes[offset + 2] << 16 | bytes[offset + 3] << 24);
	}

	/// <summary>
	/// Reads 32 bytes as eight little-endian words and clamps them like GeneratePrivateKey does.
	/// The mask 0xFFFFFFF8 clears the low three bits of word 0, 0x7FFFFFFF clears bit 255, and
	/// 0x40000000 sets bit 254.
	/// </summary>
	private static void DecodeScalar(byte[] key, int offset, uint[] scalar)
	{
		for(int i = 0; i < 8; i++)
			scalar[i] = DecodeUInt32(key, offset + i * 4);
		scalar[0] &= 4294967288u;
		scalar[7] &= 2147483647u;
		scalar[7] |= 1073741824u;
	}

	/// <summary>
	/// Fills key from the random source and clamps it in place. Byte 0 loses its low three bits
	/// (&amp; 248), and byte 31 loses bit 7 (&amp; 127) and gains bit 6 (| 64). Because key[31] is
	/// indexed, key must hold at least 32 bytes.
	/// </summary>
	public static void GeneratePrivateKey(RandomSource3 random, byte[] key)
	{
		random.NextBytes(key);
		key[0] &= 248;
		key[31] &= 127;
		key[31] |= 64;
	}

	public static void ComputePublicKey(byte[] privateKey, int privateOffset, byte[] publicKey, int publicOffset)
	{
		ComputePublicKeyNative(privateKey, privateOffset, publicKey, publicOffset);
	}

	/// <summary>
	/// Doubles a projective point in place. With s = (x+z)^2 and d = (x-z)^2, it sets x = s*d and z
	/// = (s-d)*(121666*(s-d) + d), the Curve25519 doubling with (A+2)/4 = 121666.
	/// </summary>
	private static void PointDouble(int[] x, int[] z)
	{
		int[] sum = FieldArithmetic5.Create();
		int[] difference = FieldArithmetic5.Create();
		FieldArithmetic5.AddAndSubtract(x, z, sum, difference);
		FieldArithmetic5.Square(sum, sum);
		FieldArithmetic5.Square(difference, difference);
		FieldArithmetic5.Multiply(sum, difference, x);
		FieldArithmetic5.Subtract(sum, difference, sum);
		FieldArithmetic5.MultiplyByScalar(sum, 121666, z);
		FieldArithmetic5.Add(z, difference, z);
		FieldArithmetic5.Multiply(z, sum, z);
	}

	public static void InitializeRuntime()
	{
		SizeConstants.Precompute();
	}

	public static void ScalarMultiply(byte[] privateKey, int privateOffset, byte[] publicKey, int publicOffset, byte[] result, int resultOffset)
	{
		uint[] scalar = new uint[8];
		DecodeScalar(privateKey, privateOffset, scalar);

		int[] u = FieldArithmetic5.Create();
		FieldArithmetic5.Decode(publicKey, publicOffset, u);
		int[] px = FieldArithmetic5.Create();
		FieldArithmetic5.CopyRange(u, 0, px, 0);
		int[] pz = FieldArithmetic5.Create();
		pz[0] = 1;
		int[] qx = FieldArithmetic5.Create();
		qx[0] = 1;
		int[] qz = FieldArithmetic5.Create();
		int[] t1 = FieldArithmetic5.Create();
		int[] t2 = FieldArithmetic5.Create();

		// The ladder starts as though bit 254, always set by clamping, were already processed:
		// (px, pz) = (u, 1), (qx, qz) = (1, 0), with a pending swap of 1.
		int bit = 254;
		int swap = 1;
		do
		{
			// One ladder step doubles (px, pz) and adds it into (qx, qz), using u as the known
			// difference in the final multiply.
			FieldArithmetic5.AddAndSubtract(qx, qz, t1, qx);
			FieldArithmetic5.AddAndSubtract(px, pz, qz, px);
			FieldArithmetic5.Multiply(t1, px, t1);
			FieldArithmetic5.Multiply(qx, qz, qx);
			FieldArithmetic5.Square(qz, qz);
			FieldArithmetic5.Square(px, px);
			FieldArithmetic5.Subtract(qz, px, t2);
			FieldArithmetic5.MultiplyByScalar(t2, 121666, pz);
			FieldArithmetic5.Add(pz, px, pz);
			FieldArithmetic5.Multiply(pz, t2, pz);
			FieldArithmetic5.Multiply(px, qz, px);
			FieldArithmetic5.AddAndSubtract(t1, qx, qx, qz);
			FieldArithmetic5.Square(qx, qx);
			FieldArithmetic5.Square(qz, qz);
			FieldArithmetic5.Multiply(qz, u, qz);

			bit--;
			int word = bit >> 5;
			int shift = bit & 31;
			int current = (int)(scalar[word] >> shift) & 1;
			// Swaps are lazy: the pair is exchanged only when the new bit differs from the
			// previous one. For example, bits 1 then 1 give no swap, while 1 then 0 give one.
			swap ^= current;
			FieldArithmetic5.ConditionalSwap(swap, px, qx);
			FieldArithmetic5.ConditionalSwap(swap, pz, qz);
			swap = current;
		}
		while(bit >= 3);

		// The loop steps bits 253 down to 3, and reading bit 2, which is zero by clamping, settles
		// the last pending swap. Bits 2, 1 and 0 are all zero, so three doublings finish the
		// product.
		for(int i = 0; i < 3; i++)
			PointDouble(px, pz);

		// Converts back to affine u = X / Z and normalizes it before encoding 32 bytes.
		FieldArithmetic5.Invert(pz, pz);
		FieldArithmetic5.Multiply(px, pz, px);
		FieldArithmetic5.Normalize(px);
		FieldArithmetic5.Encode(px, result, resultOffset);
	}

	/// <summary>
	/// Derives the public u-coordinate as (z + y) / (z - y) from the projective y and z that
	/// ScalarMultiplyBase fills. AddAndSubtract writes the sum into y and the difference into z.
	/// </summary>
	public static void ComputePublicKeyNative(byte[] privateKey, int privateOffset, byte[] publicKey, int publicOffset)
	{
		int[] y = FieldArithmetic5.Create();
		int[] z = FieldArithmetic5.Create();
		SizeConstants.ScalarMultiplyBase(privateKey, privateOffset, y, z);
		FieldArithmetic5.AddAndSubtract(z, y, y, z);
		FieldArithmetic5.Invert(z, z);
		FieldArithmetic5.Multiply(y, z, y);
		FieldArithmetic5.Normalize(y);
		FieldArithmetic5.Encode(y, publicKey, publicOffset);
	}
}
