/*
 * Turns byte ranges into BigNumber2 values, runs them through cdsa with the key's exponent and
 * modulus, and writes each result back zero-padded on the left to a fixed length. Configure must
 * run first. It stores the key and sets both byte counts from the value cdsb() gives for the key's
 * modulus.
 */
using System;


internal sealed class ByteRangeLayout
{
	
	private RsaKey key;
	
	private int bitLength;
	
	private int startOffset;
	
	private int endOffset;
	
	public void Configure(bool forEncryption, RsaKey key)
	{
		this.key = key;
		this.bitLength = this.key.GetModulus().cdsb();
		
		this.SetStartOffset(ComputeStartOffset(this.bitLength, forEncryption));
		this.SetEndOffset(ComputeEndOffset(this.bitLength, forEncryption));
	}
	
	public int GetStartOffset()
	{
		return this.startOffset;
	}
	
	private void SetStartOffset(int value)
	{
		this.startOffset = value;
	}
	
	public int GetEndOffset()
	{
		return this.endOffset;
	}
	
	private void SetEndOffset(int value)
	{
		this.endOffset = value;
	}
	
	private static int ComputeStartOffset(int bitLength, bool forEncryption)
	{
		if (forEncryption)
		{
			// For a bitLength of 1024, encryption gives a start of 1023/8 = 127 and an end of
			// 1031/8 = 128. Decryption swaps these to 128 and 127.
			return (bitLength - 1)/8;
		}
		else
		{
			return (bitLength + 7)/8;
		}
	}
	
	private static int ComputeEndOffset(int bitLength, bool forEncryption)
	{
		if (forEncryption)
		{
			return (bitLength + 7)/8;
		}
		else
		{
			return (bitLength - 1)/8;
		}
	}
	
	public BigNumber2 CreateSegment(byte[] data, int offset, int length)
	{
		return new BigNumber2(1, data, offset, length);
	}
	
	public int WriteSegment(BigNumber2 value, byte[] buffer, int offset)
	{
		// Padding is the number of leading zero bytes that make the written value exactly
		// GetEndOffset() bytes long. A value longer than that makes padding negative, and
		// Array.Clear then throws.
		int padding = this.GetEndOffset() - value.cdse();
		System.Array.Clear(buffer, offset, padding);
		offset = offset + padding;
		value.cdsa(buffer, offset);
		return this.GetEndOffset();
	}
	
	public BigNumber2 TranslateSegment(BigNumber2 value)
	{
		return value.cdsa(this.key.GetExponent(), this.key.GetModulus());
	}
}
