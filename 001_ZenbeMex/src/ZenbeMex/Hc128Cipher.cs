/*
 * Generates a keystream from a 16-byte key and a 16-byte IV and XORs it into data one byte at a
 * time, so the same call both encrypts and decrypts. Describe(bool, parameters) extracts the key
 * and IV, runs Init to expand them into two 512-word tables and marks the instance ready;
 * TransformBlock refuses to run before that. Step advances a 10-bit counter, updating p for its
 * first 512 values and q for the next 512, and GetByte splits each step's word into four bytes.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenbeMex;

internal sealed class Hc128Cipher : IBlockTransform
{
	private uint counter;

	private byte[] key;

	private byte[] iv;

	private bool initialised;

	/// <summary>
	/// Position 0–3 within buffer; 0 means the next byte needs a fresh Step word.
	/// </summary>
	private int bufferIndex;

	private readonly uint[] p = new uint[512];

	private readonly uint[] q = new uint[512];

	private readonly byte[] buffer = new byte[4];

	public Hc128Cipher()
	{
	}

	private static uint F1(uint x)
	{
		return BitOperations.RotateRight(x, 7) ^ BitOperations.RotateRight(x, 18) ^ (x >> 3);
	}

	private static uint F2(uint x)
	{
		return BitOperations.RotateRight(x, 17) ^ BitOperations.RotateRight(x, 19) ^ (x >> 10);
	}

	private uint G1(uint x, uint y, uint z)
	{
		return (BitOperations.RotateRight(x, 10) ^ BitOperations.RotateRight(z, 23)) + BitOperations.RotateRight(y, 8);
	}

	private uint G2(uint x, uint y, uint z)
	{
		return (BitOperations.RotateLeft(x, 10) ^ BitOperations.RotateLeft(z, 23)) + BitOperations.RotateLeft(y, 8);
	}

	/// <summary>
	/// Uses bits 0–7 and 16–23 of x, the second byte indexing the upper half of q.
	/// </summary>
	private uint H1(uint x)
	{
		return q[x & 0xFF] + q[((x >> 16) & 0xFF) + 256];
	}

	private uint H2(uint x)
	{
		return p[x & 0xFF] + p[((x >> 16) & 0xFF) + 256];
	}

	private static uint Mod1024(uint x)
	{
		return x & 0x3FF;
	}

	private static uint Mod512(uint x)
	{
		return x & 0x1FF;
	}

	/// <summary>
	/// Backward distance on the 512-entry ring: Dim(1, 3) gives (1 - 3) &amp; 0x1FF = 510.
	/// </summary>
	private static uint Dim(uint x, uint y)
	{
		return Mod512(x - y);
	}

	private uint Step()
	{
		uint num = Mod512(counter);
		uint result;
		if (counter < 512)
		{
			p[num] += G1(p[Dim(num, 3u)], p[Dim(num, 10u)], p[Dim(num, 511u)]);
			result = H1(p[Dim(num, 12u)]) ^ p[num];
		}
		else
		{
			q[num] += G2(q[Dim(num, 3u)], q[Dim(num, 10u)], q[Dim(num, 511u)]);
			result = H2(q[Dim(num, 12u)]) ^ q[num];
		}
		counter = Mod1024(counter + 1);
		return result;
	}

	private void Init()
	{
		if (key.Length != 16)
		{
			throw new ArgumentException(StringTable.cgza(1246165528));
		}
		if (iv.Length != 16)
		{
			throw new ArgumentException(StringTable.cgza(1246165500));
		}
		bufferIndex = 0;
		counter = 0u;
		// 1280 expansion words: key in 0–7, IV in 8–15, the rest derived. p takes words 256–767
		// and q takes words 768–1279.
		uint[] array = new uint[1280];
		ByteWordConverter.bxnj(key, 0, array, 0, 4);
		Array.Copy(array, 0, array, 4, 4);
		ByteWordConverter.bxnj(iv, 0, array, 8, 4);
		Array.Copy(array, 8, array, 12, 4);
		for (uint num = 16u; num < 1280; num++)
		{
			array[num] = F2(array[num - 2]) + array[num - 7] + F1(array[num - 15]) + array[num - 16] + num;
		}
		Array.Copy(array, 256, p, 0, 512);
		Array.Copy(array, 768, q, 0, 512);
		// Each p and q entry is replaced by a Step output; the 1024 steps wrap the counter, which
		// is reset to 0 afterwards anyway.
		for (int i = 0; i < 512; i++)
		{
			p[i] = Step();
		}
		for (int j = 0; j < 512; j++)
		{
			q[j] = Step();
		}
		counter = 0u;
	}

	[SpecialName]
	public string Describe()
	{
		return StringTable.cgza(1246165457);
	}

	public void Describe(bool forEncryption, ICipherParameters2 parameters)
	{
		if (!(parameters is AesKey keyWithIv))
		{
			throw new ArgumentException(StringTable.cgza(1246165452));
		}
		if (!(keyWithIv.aznb() is KeyMaterial6 keyMaterial))
		{
			throw new ArgumentException(StringTable.cgza(1246165404) + StringUtil.GetTypeName(parameters), StringTable.cgza(1246165356));
		}
		key = keyMaterial.eiav();
		iv = keyWithIv.azmz();
		Init();
		initialised = true;
	}

	private byte GetByte()
	{
		if (bufferIndex == 0)
		{
			ByteWordConverter.bxni(Step(), buffer);
		}
		byte result = buffer[bufferIndex];
		// Example: index 3 becomes (3 + 1) & 3 = 0, so the next call draws a new word.
		bufferIndex = bufferIndex + 1 & 3;
		return result;
	}

	public void TransformBlock(byte[] input, int inOffset, int length, byte[] output, int outOffset)
	{
		if (!initialised)
		{
			throw new InvalidOperationException(Describe() + StringTable.cgza(1246036669));
		}
		ArgumentChecker.efme(input, inOffset, length, StringTable.cgza(1247082355));
		ArgumentChecker.efmf(output, outOffset, length, StringTable.cgza(1247080644));
		for (int i = 0; i < length; i++)
		{
			output[outOffset + i] = (byte)(input[inOffset + i] ^ GetByte());
		}
	}

	/// <summary>
	/// Re-runs Init with the stored key and IV, restarting the keystream from its first byte.
	/// </summary>
	public void Reset()
	{
		Init();
	}

	public byte TransformByte(byte input)
	{
		return (byte)(input ^ GetByte());
	}
}
