/*
 * Multiplies 16-byte blocks by a fixed hash key in a 128-bit binary field, using two 256-entry
 * lookup tables. Encrypt builds the tables from the key and must run before Decrypt, which
 * multiplies the block in place two bytes per step.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class LookupTransform : ICipher
{
	private byte[] hashKey;

	private FieldArithmetic.FieldElement[][] tables;

	public void Encrypt(byte[] key)
	{
		// The tables are rebuilt only when the key differs from the stored copy.
		if (tables == null)
		{
			tables = new FieldArithmetic.FieldElement[2][];
		}
		else if (ByteArrayHelper.AreEqual(hashKey, key))
		{
			return;
		}
		hashKey = ByteArrayHelper.Clone(key);
		for (int i = 0; i < 2; i++)
		{
			FieldArithmetic.FieldElement[] table = new FieldArithmetic.FieldElement[256];
			tables[i] = table;
			if (i == 0)
			{
				FieldArithmetic.AsFieldElement(hashKey, out table[1]);
				FieldArithmetic.MultiplyP7(ref table[1]);
			}
			else
			{
				FieldArithmetic.MultiplyP8(ref tables[i - 1][1], out table[1]);
			}
			// Each table is filled by doubling the index: entry 2j is entry j passed through
			// DivideX, and entry 2j+1 adds entry 1 to that, so values 1 to 255 are all covered and
			// entry 0 stays zero.
			for (int j = 1; j < 128; j++)
			{
				DivideX(ref table[j], out table[j << 1]);
				FieldArithmetic.Add(ref table[j << 1], ref table[1], out table[(j << 1) + 1]);
			}
		}
	}

	private static void DivideX(ref FieldArithmetic.FieldElement x, out FieldArithmetic.FieldElement z)
	{
		ulong x0 = x.N0, x1 = x.N1;
		// m is all ones when the top bit of N0 is set and zero otherwise; in the first case the
		// reduction constant is folded into N0 before the shift and the lowest bit of N1 is set.
		ulong m = (ulong)((long)x0 >> 63);
		x0 ^= m & 0xE100000000000000UL;
		byte[] buffer = new byte[16];
		FieldArithmetic.AsBytes((x0 << 1) | (x1 >> 63), (x1 << 1) | (ulong)(-(long)m), buffer);
		FieldArithmetic.AsFieldElement(buffer, out z);
	}

	public void Decrypt(byte[] block)
	{
		FieldArithmetic.FieldElement[] lowTable = tables[0];
		FieldArithmetic.FieldElement[] highTable = tables[1];
		int highIndex = block[15];
		int lowIndex = block[14];
		ulong z1 = lowTable[lowIndex].N1 ^ highTable[highIndex].N1;
		ulong z0 = lowTable[lowIndex].N0 ^ highTable[highIndex].N0;
		// Works from bytes 14 and 15 down to 0 and 1. Each step shifts the 128-bit accumulator by
		// 16 bits, and the 16 bits pushed out of N1 are folded back into N0 through the shifts by
		// 0, 1, 2 and 7.
		for (int position = 12; position >= 0; position -= 2)
		{
			highIndex = block[position + 1];
			lowIndex = block[position];
			ulong carry = z1 << 48;
			z1 = lowTable[lowIndex].N1 ^ highTable[highIndex].N1 ^ ((z1 >> 16) | (z0 << 48));
			z0 = lowTable[lowIndex].N0 ^ highTable[highIndex].N0 ^ (z0 >> 16) ^ carry ^ (carry >> 1) ^ (carry >> 2) ^ (carry >> 7);
		}
		FieldArithmetic.AsBytes(z0, z1, block);
	}
}
