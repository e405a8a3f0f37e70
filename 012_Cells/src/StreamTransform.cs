/*
 * Collects all input bytes in a memory buffer. Nothing is produced until Flush, which takes the
 * buffered bytes, empties the buffer and passes them to the cipher transform in one call.
 * DecodeBlock appends its input and flushes immediately.
 */
using System;
using System.IO;

internal sealed class StreamTransform : ByteCodec4
{
	private readonly CipherTransform2 transform;

	private bool forEncoding;

	private MemoryStream buffer = new MemoryStream();

	public StreamTransform(CipherTransform2 transform)
	{
		if (transform == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188389769));
		}
		this.transform = transform;
	}

	public override string GetName()
	{
		return StringPool.Lookup(-188389768);
	}

	public override void SetOption(bool forEncoding, CipherParameters parameters)
	{
		this.forEncoding = forEncoding;
		throw StreamUtil.CreateNotImplemented(StringPool.Lookup(-188389768));
	}

	public override int GetLength()
	{
		return 0;
	}

	/// <summary>
	/// Buffered bytes plus the new length, adjusted by 20 according to the direction recorded by
	/// SetOption. For example, 10 buffered and 5 new give 35 when encoding and −5 otherwise.
	/// </summary>
	public override int ComputeSize(int length)
	{
		if (transform == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188389822));
		}
		int num = length + (int)buffer.Length;
		if (!forEncoding)
		{
			return num - 20;
		}
		return num + 20;
	}

	public override int ComputeMaxSize(int length)
	{
		return 0;
	}

	/// <summary>
	/// Input only accumulates here, so null is returned and output comes from Flush.
	/// </summary>
	public override byte[] EncodeByte(byte val)
	{
		buffer.WriteByte(val);
		return null;
	}

	public override byte[] EncodeBlock(byte[] input, int offset, int length)
	{
		if (input == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188389855));
		}
		if (offset < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188389846));
		}
		if (length < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188005137));
		}
		// The offset and length must lie within the input array.
		if (offset + length > input.Length)
		{
			throw new ArgumentException(StringPool.Lookup(-188389826));
		}
		buffer.Write(input, offset, length);
		return null;
	}

	public override byte[] Flush()
	{
		// The buffer is cleared before the transform runs, so a failing transform still discards
		// the buffered data.
		byte[] array = buffer.ToArray();
		Reset();
		return transform.Transform(array, 0, array.Length);
	}

	public override byte[] DecodeBlock(byte[] input, int offset, int length)
	{
		EncodeBlock(input, offset, length);
		return Flush();
	}

	public override void Reset()
	{
		buffer.SetLength(0L);
	}
}
