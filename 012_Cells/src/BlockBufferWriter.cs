/*
 * Computes an authentication value by running input through a feedback-mode cipher. Bytes gather
 * in buffer, and a full block is transformed into mac only when more input arrives, so the last
 * block always stays buffered. DoFinal pads that block, transforms it, encrypts the register into
 * mac and copies out macSize bytes. Init and DoFinal both call Reset, so one instance can be
 * reused for several values in turn.
 */
using System;

internal sealed class BlockBufferWriter : BlockCipher3
{
	private byte[] mac;

	private byte[] buffer;

	private int bufferOffset;

	private CipherFeedbackMode2 cipher;

	private IStringWriter padding;

	private int macSize;

	public BlockBufferWriter(IStreamTransform transform, int feedbackBits, int macSizeInBits, IStringWriter padding)
	{
		// The output length must be whole bytes; 64 bits gives a macSize of 8.
		if (macSizeInBits % 8 != 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188394886));
		}
		mac = new byte[transform.GetPosition()];
		cipher = new CipherFeedbackMode2(transform, feedbackBits);
		this.padding = padding;
		macSize = macSizeInBits / 8;
		buffer = new byte[cipher.GetPosition()];
		bufferOffset = 0;
	}

	public string AlgorithmName()
	{
		return cipher.GetText();
	}

	public void Init(CipherParameters parameters)
	{
		Reset();
		cipher.Initialize(true, parameters);
	}

	public int GetBlockSize()
	{
		return macSize;
	}

	public void WriteByte(byte input)
	{
		if (bufferOffset == buffer.Length)
		{
			cipher.TransformBlock(buffer, 0, mac, 0);
			bufferOffset = 0;
		}
		buffer[bufferOffset++] = input;
	}

	public void Write(byte[] input, int offset, int length)
	{
		if (length < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188389398));
		}
		int num = cipher.GetPosition();
		int num2 = 0;
		// With an 8-byte block, bufferOffset 3 and length 20, five bytes complete the buffer and
		// one full block is taken straight from input. The last 7 bytes stay buffered, leaving
		// bufferOffset at 7.
		int num3 = num - bufferOffset;
		if (length > num3)
		{
			Array.Copy(input, offset, buffer, bufferOffset, num3);
			num2 += cipher.TransformBlock(buffer, 0, mac, 0);
			bufferOffset = 0;
			length -= num3;
			offset += num3;
			// The strict comparison keeps an exactly full final block in buffer, so DoFinal still
			// has a block to work on.
			while (length > num)
			{
				num2 += cipher.TransformBlock(input, offset, mac, 0);
				length -= num;
				offset += num;
			}
		}
		Array.Copy(input, offset, buffer, bufferOffset, length);
		bufferOffset += length;
	}

	public int DoFinal(byte[] output, int outputOffset)
	{
		int num = cipher.GetPosition();
		// Without padding the tail is zero-filled; a block that is already full is transformed
		// without any padding.
		if (padding == null)
		{
			while (bufferOffset < num)
			{
				buffer[bufferOffset++] = 0;
			}
		}
		else
		{
			padding.WriteBytes(buffer, bufferOffset);
		}
		cipher.TransformBlock(buffer, 0, mac, 0);
		cipher.EncryptRegister(mac);
		Array.Copy(mac, 0, output, outputOffset, macSize);
		Reset();
		return macSize;
	}

	public void Reset()
	{
		Array.Clear(buffer, 0, buffer.Length);
		bufferOffset = 0;
		cipher.Reset();
	}
}
