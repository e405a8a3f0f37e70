/*
 * Passes handler and password to tdt and adds a hashing step that picks SHA-256, SHA-384 or
 * SHA-512 from the data itself.
 */
using System;
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class DigestKeyDeriver : tdt 
{
	internal DigestKeyDeriver(hrn handler, string password)
	: 
	base(handler, password) 
	{
	}

	private static void FillRepeatedBlock(byte[] target, byte[] first, byte[] second, byte[] third)
	{
		int position;
		position = 0; 
		for (int round = 0; round < 64; ++round) 
		{
			System.Array.Copy(first, 0, target, position, first.Length); 
			position += first.Length; 
			System.Array.Copy(second, 0, target, position, second.Length); 
			position += second.Length; 
			if (third.Length >= 48)
			{
				System.Array.Copy(third, 0, target, position, 48); 
				position += 48; 
			}
		}
	}

	private static byte[] HashRound(byte[] data)
	{
		byte[] littleEndian;
		// Reverses data[0..15] into little-endian order and appends a zero byte, so BigInteger
		// reads those bytes as a non-negative big-endian number. Its remainder mod 3 selects the
		// algorithm. For example, fifteen zero bytes followed by 5 give 5 mod 3 = 2, which selects
		// SHA-512. data needs at least 16 bytes, and all of data is hashed, not only those 16.
		littleEndian = new byte[17]; 
		littleEndian[16] = 0; 
		for (int index = 15; index >= 0; index--) 
			littleEndian[index] = data[15 - index]; 
		using (System.Security.Cryptography.
		HashAlgorithm algorithm = CreateHashAlgorithm((int)System.Numerics.BigInteger.Remainder(new System.Numerics.BigInteger(littleEndian), new System.Numerics.BigInteger(3)))) 
			return algorithm.ComputeHash(data); 
	}

	private static System.Security.Cryptography.HashAlgorithm CreateHashAlgorithm(int selector)
	{
		System.Security.Cryptography.HashAlgorithm algorithm;
		// HashRound passes only 0, 1 or 2; any other selector throws.
		switch (selector)
		{
			case 0:
				algorithm = System.Security.Cryptography.SHA256.Create
				(); 
			break;
			case 1:
				algorithm = System.Security.Cryptography.SHA384.Create
				(); 
			break;
			case 2:
				algorithm = System.Security.Cryptography.SHA512.Create
				(); 
			break;
			default:
			throw new System.Exception(string.Format("Invalid hashing algorithm: 0x{0:x}", selector));
		} 
		return algorithm; 
	} 
}
