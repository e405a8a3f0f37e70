/*
 * Adapts CipherEngine2 to ITextStream. Attach takes a ByteWrapper2, pulls out its byte array and
 * inner KeyParameter, and hands both with the bit size to the engine. After that, byte writes,
 * reads and Flush pass straight through to engine calls.
 */
using System;

internal sealed class BlockCipherAdapter : ITextStream
{
	public BlockCipherAdapter(CipherEngine2 engine) : this(engine, 128)
	{
	}

	public BlockCipherAdapter(CipherEngine2 engine, int sizeInBits)
	{
		this.engine = engine;
		this.sizeInBits = sizeInBits;
	}

	public void Attach(ICipherParameters parameters)
	{
		ByteWrapper2 wrapper = parameters as ByteWrapper2;
		if (wrapper != null)
		{
			byte[] array = wrapper.ToArray();
			// The cast throws InvalidCastException if the wrapped parameter is not a KeyParameter.
			KeyParameter parameter = (KeyParameter)wrapper.GetInner();
			this.engine.ygb(true, new BinaryResourceSource(parameter, this.sizeInBits, array));
			return;
		}
		throw new ArgumentException(StringTable2.Lookup(-2077769482));
	}

	public string ReadText()
	{
		return this.engine.bbcq().agtq() + StringTable2.Lookup(-2077768951);
	}

	public int GetPosition()
	{
		// Converts bits to bytes: the default 128 gives 16.
		return this.sizeInBits / 8;
	}

	public void WriteByte(byte value)
	{
		this.engine.ygb(value);
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		this.engine.ygb(buffer, offset, count);
	}

	public int ReadBytes(byte[] buffer, int offset)
	{
		int result;
		try
		{
			result = this.engine.ygb(buffer, offset);
		}
		catch (CipherException2 ex)
		{
			// CipherException2 is rethrown as InvalidOperationException built from its ToString
			// text, with no inner exception.
			throw new InvalidOperationException(ex.ToString());
		}
		return result;
	}

	public void Flush()
	{
		this.engine.ygd();
	}

	private readonly CipherEngine2 engine;

	private readonly int sizeInBits;
}
