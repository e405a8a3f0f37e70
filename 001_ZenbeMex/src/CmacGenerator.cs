/*
 * Computes a CMAC tag with an 8- or 16-byte block cipher wrapped in a CbcBlockMode chain. SetSink
 * keys the chain and derives two subkeys from the encrypted zero block. It must come before Read,
 * which uses those subkeys. Writes hold back the last block in buffer; Read XORs that block with a
 * subkey, encrypts it, copies macSize bytes out and calls Flush.
 */
using System;

internal sealed class CmacGenerator : IStreamWriter
{
	private byte[] zeroBlock;

	private byte[] macBlock;

	private byte[] buffer;

	private int bufferOffset;

	private IStreamChain cipher;

	private int macSize;

	private byte[] encryptedZero;

	private byte[] firstSubkey;

	private byte[] secondSubkey;

	public CmacGenerator(IStreamDecoder bcipher)
		: this(bcipher, bcipher.Size() * 8)
	{
	}

	public CmacGenerator(IStreamDecoder bcipher, int macSizeBits)
	{
		// Example: a 16-byte cipher accepts at most 128 bits; 64 bits gives macSize 8, and Read
		// then copies only the first 8 of the 16 output bytes.
		if (macSizeBits % 8 != 0)
		{
			throw new ArgumentException(StringTable.GetString(1246157560));
		}
		if (macSizeBits > bcipher.Size() * 8)
		{
			throw new ArgumentException(StringTable.GetString(1246157523) + (bcipher.Size() * 8).ToString());
		}
		if (bcipher.Size() != 8 && bcipher.Size() != 16)
		{
			throw new ArgumentException(StringTable.GetString(1246157482));
		}
		cipher = new CbcBlockMode(bcipher);
		macSize = macSizeBits / 8;
		macBlock = new byte[bcipher.Size()];
		buffer = new byte[bcipher.Size()];
		zeroBlock = new byte[bcipher.Size()];
		bufferOffset = 0;
	}

	public string ReadText()
	{
		return ((IStreamDecoder)cipher).AlgorithmName();
	}

	private static int ShiftLeft(byte[] bs, byte[] ls)
	{
		int num = bs.Length;
		uint num2 = 0u;
		while (--num >= 0)
		{
			uint num3 = bs[num];
			ls[num] = (byte)((num3 << 1) | num2);
			num2 = (num3 >> 7) & 1u;
		}
		return (int)num2;
	}

	private static byte[] GenerateSubkey(byte[] L)
	{
		byte[] array = new byte[L.Length];
		int num = ShiftLeft(L, array);
		int num2 = ((L.Length == 16) ? 135 : 27);
		// Conditional XOR without a branch: (1 - num) << 3 is 0 when a bit carried out and 8
		// otherwise. The constant (135 for 16-byte blocks, 27 for 8-byte) therefore applies only
		// on carry, because shifting it right by 8 yields 0.
		array[L.Length - 1] ^= (byte)(num2 >> (1 - num << 3));
		return array;
	}

	public void SetSink(ICipherParameters2 parameters)
	{
		if (parameters is KeyMaterial6)
		{
			((IStreamDecoder)cipher).Initialize(true, parameters);
			encryptedZero = new byte[zeroBlock.Length];
			((IStreamDecoder)cipher).ProcessBlock(zeroBlock, 0, encryptedZero, 0);
			firstSubkey = GenerateSubkey(encryptedZero);
			secondSubkey = GenerateSubkey(firstSubkey);
		}
		else if (parameters != null)
		{
			throw new ArgumentException(StringTable.GetString(1246157435), StringTable.GetString(1246157399));
		}
		// A null parameter skips rekeying and keeps the previous key and subkeys, but still clears
		// any buffered input.
		Flush();
	}

	public int GetPosition()
	{
		return macSize;
	}

	public void WriteByte(byte b)
	{
		if (bufferOffset == buffer.Length)
		{
			((IStreamDecoder)cipher).ProcessBlock(buffer, 0, macBlock, 0);
			bufferOffset = 0;
		}
		buffer[bufferOffset++] = b;
	}

	public void Write(byte[] input, int offset, int length)
	{
		if (length < 0)
		{
			throw new ArgumentException(StringTable.GetString(1247080686));
		}
		int num = cipher.Size();
		int num2 = num - bufferOffset;
		if (length > num2)
		{
			Array.Copy(input, offset, buffer, bufferOffset, num2);
			((IStreamDecoder)cipher).ProcessBlock(buffer, 0, macBlock, 0);
			bufferOffset = 0;
			length -= num2;
			offset += num2;
			// Uses > rather than >= so that a final full block stays in buffer, because Read must
			// XOR the last block with a subkey before encrypting it. Example with 16-byte blocks
			// and an empty buffer: 32 bytes process 16 here and leave 16 buffered.
			while (length > num)
			{
				((IStreamDecoder)cipher).ProcessBlock(input, offset, macBlock, 0);
				length -= num;
				offset += num;
			}
		}
		Array.Copy(input, offset, buffer, bufferOffset, length);
		bufferOffset += length;
	}

	public int Read(byte[] output, int outOffset)
	{
		int num = cipher.Size();
		byte[] rhs;
		if (bufferOffset == num)
		{
			rhs = firstSubkey;
		}
		else
		{
			new PaddingHelper().AddPadding(buffer, bufferOffset);
			rhs = secondSubkey;
		}
		for (int i = 0; i < macBlock.Length; i++)
		{
			buffer[i] ^= rhs[i];
		}
		((IStreamDecoder)cipher).ProcessBlock(buffer, 0, macBlock, 0);
		Array.Copy(macBlock, 0, output, outOffset, macSize);
		Flush();
		return macSize;
	}

	public void Flush()
	{
		Array.Clear(buffer, 0, buffer.Length);
		bufferOffset = 0;
		cipher.Advance();
	}
}
