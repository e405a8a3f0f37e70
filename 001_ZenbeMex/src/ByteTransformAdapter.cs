/*
 * Adapts an IBlockTransform to the ByteTransform2 stream interface by passing each byte or byte
 * range straight through the transform, so output length equals input length. Init unwraps a
 * WrappedSource one level before handing the parameters on. Flush and Close reset the transform so
 * the next use starts from a fresh state.
 */
using System;

internal sealed class ByteTransformAdapter : ByteTransform2
{
	private readonly IBlockTransform transform;

	public override string Name
	{
		get
		{
			return transform.Describe();
		}
	}

	public override void Init(bool forEncryption, ICipherParameters2 parameters)
	{
		if (parameters is WrappedSource)
		{
			parameters = ((WrappedSource)parameters).GetInnerSource();
		}
		transform.Describe(forEncryption, parameters);
	}

	/// <summary>
	/// A block size of zero means nothing is buffered, so every call returns its output at once.
	/// </summary>
	public override int GetBlockSize()
	{
		return 0;
	}

	public override int GetOutputSize(int length)
	{
		return length;
	}

	public override int GetUpdateOutputSize(int length)
	{
		return length;
	}

	public override byte[] ProcessByte(byte input)
	{
		return new byte[1] { transform.TransformByte(input) };
	}

	public override int ProcessByte(byte input, byte[] output, int offset)
	{
		// A single byte needs one free slot, so an offset at or past the array end throws instead
		// of writing.
		if (offset >= output.Length)
		{
			throw new CipherException(StringTable.GetString(1247080644));
		}
		output[offset] = transform.TransformByte(input);
		return 1;
	}

	public override byte[] ProcessBytes(byte[] input, int offset, int length)
	{
		// A zero or negative length gives null here, while the Flush overload returns EmptyBytes
		// for the same input.
		if (length < 1)
		{
			return null;
		}
		byte[] array = new byte[length];
		transform.TransformBlock(input, offset, length, array, 0);
		return array;
	}

	public override int ProcessBytes(byte[] input, int offset, int length, byte[] output, int outputOffset)
	{
		if (length < 1)
		{
			return 0;
		}
		transform.TransformBlock(input, offset, length, output, outputOffset);
		return length;
	}

	public override byte[] Flush()
	{
		transform.Reset();
		return EmptyBytes;
	}

	public override byte[] Flush(byte[] input, int offset, int length)
	{
		if (length < 1)
		{
			return EmptyBytes;
		}
		// The remaining bytes are transformed before Reset, so they still use the current state.
		byte[] array = new byte[length];
		transform.TransformBlock(input, offset, length, array, 0);
		transform.Reset();
		return array;
	}

	public override void Close()
	{
		transform.Reset();
	}

	public ByteTransformAdapter(IBlockTransform transform)
	{
		this.transform = transform ?? throw new ArgumentNullException(StringTable.GetString(1246041028));
	}
}
