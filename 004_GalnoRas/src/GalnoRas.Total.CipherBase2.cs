/*
 * Base for buffered ciphers. Subclasses supply the algorithm name, initialization, block size, the
 * range transform, the final block and reset. This class builds the convenience overloads on top
 * of them: whole-array calls forward to the range methods, and buffer-filling calls copy results
 * into the caller's array after a length check. ReadIntoRange processes the input and then writes
 * the final block right after it.
 */
using System;

internal abstract class CipherBase2 : IBufferedCipher
{
	public abstract string Algorithm();

	public abstract void Initialize(bool forEncryption, ByteArrayBase parameters);

	public abstract int BlockSize();

	public abstract int TransformValue(int length);

	public abstract int SetBlockSize(int length);

	public abstract byte[] TransformBytesRange(byte[] input, int inOff, int length);

	public abstract byte[] FinalBlock();

	public abstract byte[] ReadBytesRange(byte[] input, int inOff, int length);

	public abstract void Reset();

	public virtual byte[] TransformBytes(byte[] input)
	{
		return this.TransformBytesRange(input, 0, input.Length);
	}

	public virtual int TransformInto(byte[] input, byte[] output, int outOff)
	{
		return this.TransformIntoRange(input, 0, input.Length, output, outOff);
	}

	public virtual int TransformIntoRange(byte[] input, int inOff, int length, byte[] output, int outOff)
	{
		byte[] array = this.TransformBytesRange(input, inOff, length);
		int result;
		// A null result from TransformBytesRange counts as zero bytes written and leaves output
		// untouched.
		if (array == null)
		{
			result = 0;
		}
		else
		{
			// The check runs before copying, so a buffer that is too short is left unmodified;
			// e.g. outOff 10 with 8 result bytes in a 16-byte buffer gives 18 > 16, which throws.
			if (outOff + array.Length > output.Length)
			{
				throw new DataLengthException2("output buffer too short");
			}
			array.CopyTo(output, outOff);
			result = array.Length;
		}
		return result;
	}

	public virtual byte[] ReadBytes(byte[] input)
	{
		return this.ReadBytesRange(input, 0, input.Length);
	}

	public virtual int TransformOffset(byte[] output, int outOff)
	{
		// FinalBlock must return non-null here, unlike TransformBytesRange above, because Length
		// is read without a null check.
		byte[] array = this.FinalBlock();
		if (outOff + array.Length > output.Length)
		{
			throw new DataLengthException2("output buffer too short");
		}
		array.CopyTo(output, outOff);
		return array.Length;
	}

	public virtual int ReadInto(byte[] input, byte[] output, int outOff)
	{
		return this.ReadIntoRange(input, 0, input.Length, output, outOff);
	}

	public virtual int ReadIntoRange(byte[] input, int inOff, int length, byte[] output, int outOff)
	{
		// The final block lands at outOff + num, right after the bytes just written; e.g. 16 bytes
		// from the range and 4 from the final block return 20.
		int num = this.TransformIntoRange(input, inOff, length, output, outOff);
		return num + this.TransformOffset(output, outOff + num);
	}

	protected static readonly byte[] EmptyBytes = new byte[0];
}
