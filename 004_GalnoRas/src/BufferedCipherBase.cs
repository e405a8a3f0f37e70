/*
 * Abstract base for a buffered transform whose subclasses supply the core producers: one byte, a
 * range of bytes, a final Flush and DecodeBlock. The virtual overloads here adapt those producers
 * to write into a caller-supplied output array and return the number of bytes written. The
 * single-byte and range overloads treat a null result as zero bytes written. Every copying
 * overload throws DataLengthException rather than writing past the end of output. DecodeRangeInto
 * processes a range and then flushes, so one call emits both the processed bytes and whatever the
 * subclass still held buffered.
 */
using System;
using System.Collections.Generic;

internal abstract class BufferedCipherBase : ICryptoTransform2
{
	protected static readonly byte[] EmptyBuffer = new byte[0];

	public abstract string __nb4428c8dada7c777a6778030();

	public abstract void __nb4428c8dada7c777a6778030(bool forEncryption, ICipherParameters parameters);

	public abstract int BlockSize();

	public abstract int __nb4428c8dada7c777a6778030(int length);

	public abstract int ComputePaddedSize(int length);

	public abstract byte[] __nb4428c8dada7c777a6778030(byte input);

	public abstract byte[] __nb4428c8dada7c777a6778030(byte[] input, int offset, int length);

	public abstract byte[] Flush();

	public abstract byte[] DecodeBlock(byte[] input, int offset, int length);

	public abstract void Reset();

	public virtual int __nb4428c8dada7c777a6778030(byte input, byte[] output, int outputOffset)
	{
		byte[] bytes = this.__nb4428c8dada7c777a6778030(input);
		bool flag = bytes == null;
		int result;
		if (flag)
		{
			result = 0;
		}
		else
		{
			// The check runs before any copy, so nothing is partly written: with output length 16,
			// outputOffset 12 and a 6-byte result, 18 > 16 throws.
			bool flag2 = outputOffset + bytes.Length > output.Length;
			if (flag2)
			{
				throw new DataLengthException("output buffer too short");
			}
			bytes.CopyTo(output, outputOffset);
			result = bytes.Length;
		}
		return result;
	}

	public virtual byte[] __nb4428c8dada7c777a6778030(byte[] input)
	{
		return this.__nb4428c8dada7c777a6778030(input, 0, input.Length);
	}

	public virtual int __nb4428c8dada7c777a6778030(byte[] input, byte[] output, int outputOffset)
	{
		return this.__nb4428c8dada7c777a6778030(input, 0, input.Length, output, outputOffset);
	}

	public virtual int __nb4428c8dada7c777a6778030(byte[] input, int offset, int length, byte[] output, int outputOffset)
	{
		// A null result means the range produced no output yet, for example because it was only
		// buffered, so the method reports 0 and leaves output untouched.
		byte[] array = this.__nb4428c8dada7c777a6778030(input, offset, length);
		bool flag = array == null;
		int result;
		if (flag)
		{
			result = 0;
		}
		else
		{
			bool flag2 = outputOffset + array.Length > output.Length;
			if (flag2)
			{
				throw new DataLengthException("output buffer too short");
			}
			array.CopyTo(output, outputOffset);
			result = array.Length;
		}
		return result;
	}

	public virtual byte[] DecodeAll(byte[] input)
	{
		return this.DecodeBlock(input, 0, input.Length);
	}

	public virtual int __nb4428c8dada7c777a6778030(byte[] output, int outputOffset)
	{
		// Flush output goes through the same length check and is copied at outputOffset; its
		// length is the return value.
		byte[] array = this.Flush();
		bool flag = outputOffset + array.Length > output.Length;
		if (flag)
		{
			throw new DataLengthException("output buffer too short");
		}
		array.CopyTo(output, outputOffset);
		return array.Length;
	}

	public virtual int DecodeInto(byte[] input, byte[] output, int outputOffset)
	{
		return this.DecodeRangeInto(input, 0, input.Length, output, outputOffset);
	}

	public virtual int DecodeRangeInto(byte[] input, int offset, int length, byte[] output, int outputOffset)
	{
		// The range result is written at outputOffset and the flushed bytes follow at outputOffset
		// + num, so the two never overlap. For example, 5 processed bytes and 3 flushed bytes are
		// written to offsets 0–4 and 5–7, and the call returns 8.
		int num = this.__nb4428c8dada7c777a6778030(input, offset, length, output, outputOffset);
		num += this.__nb4428c8dada7c777a6778030(output, outputOffset + num);
		return num;
	}
}
