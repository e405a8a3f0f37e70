/*
 * Performs scalar multiplication over field elements with 56-byte keys and scalars. Private keys
 * are filled from a RandomSource3 and then clamped. ScalarMultLadder decodes the scalar into
 * fourteen 32-bit words and loads pk into a field element. It walks the scalar's bits from the top
 * down over two pairs of field elements and writes the result into h. ScalarMultiplyBase starts
 * instead from values CipherTables.zab derives from the scalar. Callers must leave 56 bytes of
 * scalar at skOffset.
 */
using System;

internal static class Curve25519Ops
{
	public static bool ScalarMultChecked(byte[] sk, int skOffset, byte[] pk, int pkOffset, byte[] r, int rOffset)
	{
		ScalarMultLadder(sk, skOffset, pk, pkOffset, r, rOffset);
		// Runs the ladder into r, then returns the negation of ByteArrayHelper.achx over the 56
		// bytes at rOffset.
		return !ByteArrayHelper.achx(r, rOffset, 56);
	}

	public static void ClampPrivateKey(byte[] aPrivateKey)
	{
		if (aPrivateKey.Length != 56)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076887066));
		}
		// Clears the two lowest bits of the first byte and sets the highest bit of the last; for
		// example, a first byte of 0xFF becomes 0xFC.
		aPrivateKey[0] &= 252;
		aPrivateKey[55] |= 128;
	}

	private static uint ReadUInt32(byte[] aData, int aOffset)
	{
		// Reads little-endian: bytes 01 02 03 04 at aOffset give 0x04030201.
		int num = aData[aOffset] | (aData[++aOffset] << 8);
		int num2 = num | (aData[++aOffset] << 16);
		return (uint)num2 | ((uint)aData[++aOffset] << 24);
	}

	private static void DecodeScalar(byte[] aData, int aOffset, uint[] rData)
	{
		for (int i = 0; i < 14; i++)
		{
			rData[i] = ReadUInt32(aData, aOffset + i * 4);
		}
		// Repeats the byte-level clamp on the decoded words (the low two bits of word 0 and the
		// top bit of word 13), so an unclamped scalar passed to the ladder is still used in
		// clamped form.
		rData[0] &= 4294967292u;
		rData[13] |= 2147483648u;
	}

	public static void GeneratePrivateKey(RandomSource3 aPrng, byte[] rPrivateKey)
	{
		if (rPrivateKey.Length != 56)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076887066));
		}
		aPrng.NextBytes(rPrivateKey);
		ClampPrivateKey(rPrivateKey);
	}

	public static void ScalarMultiply(byte[] skScalar, int skScalarOffset, byte[] rPublicKey, int rPublicKeyOffset)
	{
		ScalarMultiplyBase(skScalar, skScalarOffset, rPublicKey, rPublicKeyOffset);
	}

	private static void PointDouble(uint[] yAffine, uint[] yProj)
	{
		uint[] array = FieldElementOps.efmc();
		uint[] array2 = FieldElementOps.efmc();
		FieldElementOps.efmc(yAffine, yProj, array);
		FieldElementOps.efme(yAffine, yProj, array2);
		FieldElementOps.efmg(array, array);
		FieldElementOps.efmg(array2, array2);
		FieldElementOps.efmd(array, array2, yAffine);
		FieldElementOps.efme(array, array2, array);
		FieldElementOps.efmc(array, 39082u, yProj);
		FieldElementOps.efmc(yProj, array2, yProj);
		FieldElementOps.efmd(yProj, array, yProj);
	}

	public static void Initialize()
	{
		CipherTables.zab();
	}

	public static void ScalarMultLadder(byte[] sk, int skOffset, byte[] pk, int pkOffset, byte[] h, int hOffset)
	{
		uint[] array = new uint[14];
		DecodeScalar(sk, skOffset, array);
		uint[] array2 = FieldElementOps.efmc();
		FieldElementOps.efmc(pk, pkOffset, array2);
		uint[] array3 = FieldElementOps.efmc();
		FieldElementOps.efmc(array2, 0, array3, 0);
		uint[] array4 = FieldElementOps.efmc();
		array4[0] = 1u;
		uint[] array5 = FieldElementOps.efmc();
		array5[0] = 1u;
		uint[] array6 = FieldElementOps.efmc();
		uint[] array7 = FieldElementOps.efmc();
		uint[] aYz = FieldElementOps.efmc();
		int i = 447;
		// num starts at 1 to match bit 447, which DecodeScalar always sets.
		int num = 1;
		do
		{
			FieldElementOps.efmc(array5, array6, array7);
			FieldElementOps.efme(array5, array6, array5);
			FieldElementOps.efmc(array3, array4, array6);
			FieldElementOps.efme(array3, array4, array3);
			FieldElementOps.efmd(array7, array3, array7);
			FieldElementOps.efmd(array5, array6, array5);
			FieldElementOps.efmg(array6, array6);
			FieldElementOps.efmg(array3, array3);
			FieldElementOps.efme(array6, array3, aYz);
			FieldElementOps.efmc(aYz, 39082u, array4);
			FieldElementOps.efmc(array4, array3, array4);
			FieldElementOps.efmd(array4, aYz, array4);
			FieldElementOps.efmd(array3, array6, array3);
			FieldElementOps.efme(array7, array5, array6);
			FieldElementOps.efmc(array7, array5, array5);
			FieldElementOps.efmg(array5, array5);
			FieldElementOps.efmg(array6, array6);
			FieldElementOps.efmd(array6, array2, array6);
			i--;
			// Selects bit i of the scalar as word i >> 5, bit i & 31; i = 446 gives word 13, bit
			// 30. num becomes the XOR of this bit and the previous one, so the two efmc calls get
			// 1 only where consecutive bits differ.
			int num2 = i >> 5;
			int num3 = i & 0x1F;
			int num4 = (int)((array[num2] >> num3) & 1);
			num ^= num4;
			FieldElementOps.efmc(num, array3, array5);
			FieldElementOps.efmc(num, array4, array6);
			num = num4;
		}
		while (i >= 2);
		// The loop takes one step for each of bits 447 down to 2 and reads bit 1 only to settle
		// num. DecodeScalar clears bits 1 and 0, so two PointDouble calls stand in for them.
		for (int j = 0; j < 2; j++)
		{
			PointDouble(array3, array4);
		}
		FieldElementOps.efme(array4, array4);
		FieldElementOps.efmd(array3, array4, array3);
		FieldElementOps.efme(array3);
		FieldElementOps.efmc(array3, h, hOffset);
	}

	public static void ScalarMultiplyBase(byte[] sk, int skOffset, byte[] pk, int pkOffset)
	{
		uint[] array = FieldElementOps.efmc();
		uint[] array2 = FieldElementOps.efmc();
		CipherTables.zab(sk, skOffset, array, array2);
		FieldElementOps.efme(array, array);
		FieldElementOps.efmd(array, array2, array);
		FieldElementOps.efmg(array, array);
		FieldElementOps.efme(array);
		FieldElementOps.efmc(array, pk, pkOffset);
	}
}
