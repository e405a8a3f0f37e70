/*
 * Adapts a subclass's encoding primitives to caller-supplied output buffers. Subclasses provide
 * single-byte and block encoding, block decoding, flushing, sizing and reset. Each virtual *Into
 * helper takes a new array from one of these primitives, checks that it fits at the given offset,
 * copies it and returns the number of bytes written. The whole-array helpers pass offset 0 and the
 * full input length.
 */
using System;

internal abstract class ByteCodec4 : BlockCipher4
{
	public abstract string GetName();

	public abstract void SetOption(bool requestHandle, CipherParameters secToken);

	public abstract int GetLength();

	public abstract int ComputeSize(int length);

	public abstract int ComputeMaxSize(int length);

	public abstract byte[] EncodeByte(byte input);

	public abstract byte[] EncodeBlock(byte[] input, int offset, int length);

	public abstract byte[] Flush();

	public abstract byte[] DecodeBlock(byte[] input, int offset, int length);

	public abstract void Reset();

	/// <summary>
	/// A null from EncodeByte means no bytes came out, so 0 is returned. Otherwise the result must
	/// fit: a 4-byte result at offset 10 needs output.Length of at least 14, or CipherException2 is
	/// thrown before anything is copied.
	/// </summary>
	public virtual int EncodeByteInto(byte input, byte[] output, int outputOffset)
	{
		byte[] array = this.EncodeByte(input);
		if (array == null)
		{
			return 0;
		}
		if (outputOffset + array.Length > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188389629));
		}
		Array.Copy(array, 0, output, outputOffset, array.Length);
		return array.Length;
	}

	public virtual byte[] EncodeAll(byte[] input)
	{
		return this.EncodeBlock(input, 0, input.Length);
	}

	public virtual int EncodeInto(byte[] input, byte[] output, int outputOffset)
	{
		return this.EncodeRangeInto(input, 0, input.Length, output, outputOffset);
	}

	public virtual int EncodeRangeInto(byte[] input, int offset, int length, byte[] output, int outputOffset)
	{
		byte[] array = this.EncodeBlock(input, offset, length);
		if (array == null)
		{
			return 0;
		}
		if (outputOffset + array.Length > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188389629));
		}
		Array.Copy(array, 0, output, outputOffset, array.Length);
		return array.Length;
	}

	public virtual byte[] DecodeAll(byte[] input)
	{
		return this.DecodeBlock(input, 0, input.Length);
	}

	/// <summary>
	/// The Flush result is not null-checked here, so a null would fail at array.Length; Flush
	/// should return an empty array such as EmptyBytes when nothing is pending.
	/// </summary>
	public virtual int FlushInto(byte[] output, int outputOffset)
	{
		byte[] array = this.Flush();
		if (outputOffset + array.Length > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188389629));
		}
		Array.Copy(array, 0, output, outputOffset, array.Length);
		return array.Length;
	}

	public virtual int DecodeInto(byte[] input, byte[] output, int outputOffset)
	{
		return this.DecodeRangeInto(input, 0, input.Length, output, outputOffset);
	}

	public virtual int DecodeRangeInto(byte[] input, int offset, int length, byte[] output, int outputOffset)
	{
		int num = this.EncodeRangeInto(input, offset, length, output, outputOffset);
		num += this.FlushInto(output, outputOffset + num);
		return num;
	}

	/// <summary>
	/// A shared zero-length array that subclasses can return instead of allocating a new empty
	/// result each time.
	/// </summary>
	protected static readonly byte[] EmptyBytes = new byte[0];
}
