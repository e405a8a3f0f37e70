/*
 * Packs variable-width codes into bytes, least significant bit first, and writes them to an
 * IPanelView in blocks of up to 255 payload bytes, each preceded by a header area. AppendCode
 * masks each code to the base class's current width, ORs it into a bit accumulator and moves whole
 * bytes into the buffer, flushing and refilling it whenever it is full. WriteCode ends a stream:
 * the base class finishes, the clear code is emitted, the partial buffer and any leftover bits are
 * written, then a zero terminator byte, and finally Resize is called on the output.
 */
using System;
using ZenviNor;

internal class BlockEncoder2 : LzwColorEncoder
{
	private int headerLength;
	private int bufferLimit;
	private byte[] buffer;
	private int bitCount;
	private int bitAccumulator;
	private int bufferPosition;
	private IPanelView output;

	protected BlockEncoder2(IPanelView nativeFileStream, int width, int headerSize, BitOrder options, int alignedRowWidth, IColorPalette colorPalette, int isCompressed)
		: base(width, options, alignedRowWidth, colorPalette, isCompressed)
	{

		headerLength = 1;
		if (nativeFileStream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923700079));
		}

		output = nativeFileStream;
		headerLength = headerSize;
		buffer = new byte[255 + headerLength];
		bufferPosition = headerLength;
		bufferLimit = buffer.Length;
	}

	protected byte[] GetBuffer()
	{
		return buffer;
	}

	protected IPanelView GetOutput2()
	{
		return output;
	}

	public override void WriteCode(int bounds)
	{
		base.WriteCode(bounds);
		EmitCode(GetClearCode());

		// The buffer holds unwritten bytes only when the position has moved past the header.
		// Leftover bits, fewer than 8, become one last byte: inside the current block if there is
		// room, otherwise as a separate block after the flush.
		if (bufferPosition != headerLength)
		{
			if (bitCount != 0)
			{
				if (bufferPosition < bufferLimit)
				{
					byte[] data = buffer;
					int tmpPos = bufferPosition;
					bufferPosition = tmpPos + 1;
					data[tmpPos] = (byte)bitAccumulator;
					FlushBuffer(bufferPosition - headerLength);
				}
				else
				{
					FlushBuffer(bufferPosition - headerLength);
					WriteRemainingBits();
				}
			}
			else
			{
				FlushBuffer(bufferPosition - headerLength);
			}
		}
		else if (bitCount != 0)
		{
			WriteRemainingBits();
		}

		WriteTerminator();
		output.Resize(bounds);
	}

	protected override void AppendCode(int value)
	{
		value &= GetCodeMask();
		// Each new code goes above the bits still pending. For example, 3 pending bits plus a
		// 9-bit code gives 12 bits, so one byte is moved out and 4 bits stay.
		bitAccumulator |= value << bitCount;
		bitCount += GetCodeBits();
		while (bitCount >= 8)
		{
			if (bufferPosition < bufferLimit)
			{
				buffer[bufferPosition++] = (byte)bitAccumulator;
				bitAccumulator >>= 8;
				bitCount -= 8;
			}
			else
			{
				FlushBuffer(bufferPosition - headerLength);
				bufferPosition = headerLength;
			}
		}
	}

	protected virtual void FlushBuffer(int length)
	{
		byte[] data = buffer;
		int index = 0;
		int len = length;
		// Byte 0 receives the payload length. With a one-byte header, a full block is 255 payload
		// bytes, so 256 bytes are written.
		data[index] = (byte)len;
		output.Write(buffer, length + 1);
	}

	protected virtual void WriteTerminator()
	{
		output.Write(new byte[1], 1);
	}

	private void WriteRemainingBits()
	{
        byte[] data;
        if (headerLength > 0)
        {
            data = new byte[2];
            // With a header, the leftover byte goes out as its own block of length 1.
            data[0] = 1;
            data[1] = (byte)bitAccumulator;
        }
        else
        {
            data = new byte[1];
            data[0] = (byte)bitAccumulator;
        }

        output.Write(data, data.Length);
	}
}
