/*
 * Collects input bytes in a fixed buffer whose size must be a multiple of cipher.MFDiFd(). Each
 * full buffer goes to cipher.MFDiFc, and the calls return the byte counts it reports. Partial
 * input waits in the buffer until later calls complete it.
 */
using System;

internal sealed class BlockBuffer
{
	internal byte[] buffer;

	internal int bufferOffset;

	internal MFD cipher;

	public BlockBuffer(MFD cipher, int bufferSize)
	{
		this.cipher = cipher;
		if (bufferSize % cipher.MFDiFd() != 0)
		{
			throw new ArgumentException(YFP.O(-744887081));
		}
		this.buffer = new byte[bufferSize];
	}

	public int ProcessByte(byte input, byte[] output, int outOffset)
	{
		int result = 0;
		this.buffer[this.bufferOffset++] = input;
		if (this.bufferOffset == this.buffer.Length)
		{
			result = this.cipher.MFDiFc(this.buffer, 0, this.buffer.Length, output, outOffset);
			this.bufferOffset = 0;
		}
		return result;
	}

	public int ProcessBytes(byte[] input, int inOffset, int length, byte[] output, int outOffset)
	{
		if (length < 0)
		{
			throw new ArgumentException(YFP.O(-745829950));
		}
		int num = 0;
		// Free space left in the buffer; e.g. size 16, offset 10, length 30: 6 bytes fill and
		// flush the buffer, 16 go straight to the cipher, 8 stay buffered.
		int num2 = this.buffer.Length - this.bufferOffset;
		if (length >= num2)
		{
			Array.Copy(input, inOffset, this.buffer, this.bufferOffset, num2);
			num += this.cipher.MFDiFc(this.buffer, 0, this.buffer.Length, output, outOffset);
			this.bufferOffset = 0;
			length -= num2;
			inOffset += num2;
			outOffset += num;
			int num3 = length - length % this.buffer.Length;
			num += this.cipher.MFDiFc(input, inOffset, num3, output, outOffset);
			length -= num3;
			inOffset += num3;
		}
		if (length != 0)
		{
			Array.Copy(input, inOffset, this.buffer, this.bufferOffset, length);
			this.bufferOffset += length;
		}
		return num;
	}
}
