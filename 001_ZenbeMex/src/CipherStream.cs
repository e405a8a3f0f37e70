/*
 * Wraps a wsq state built from a bit length, the string-table function name and a caller byte
 * array, and feeds it length-encoded input through WriteByte and WriteChunk. ReadChunk appends
 * outputLength as a bit count, reads, then calls Flush. PeekChunk appends a zero length instead
 * and never resets. Each Flush sets needsSuffix, so the suffix is added once per round.
 */
using System.Runtime.CompilerServices;

internal sealed class CipherStream : IByteStreamReader, IByteStream
{
	/// <summary>
	/// The default output length in bits is twice d. For d = 256 that is 512 bits, which the next
	/// constructor stores as 64 bytes.
	/// </summary>
	public CipherStream(int d, byte[] e) : this(d, e, d * 2)
	{
	}

	public CipherStream(int d, byte[] e, int x)
	{
		this.shake = new wsq(d, CipherStream.functionName, e);
		this.bitLength = d;
		// Rounds bits up to whole bytes, so 513 bits gives 65.
		this.outputLength = (x + 7) / 8;
		// Resetting here also sets needsSuffix, so the first read appends the length suffix.
		this.Flush();
	}

	public CipherStream(CipherStream d)
	{
		this.shake = new wsq(d.shake);
		this.bitLength = this.shake.bfdy;
		// The copy takes its output length from the source's outputLength.
		this.outputLength = d.outputLength;
		this.needsSuffix = d.needsSuffix;
	}

	[SpecialName]
	public string GetText()
	{
		return StringTable2.Lookup(-2078002685) + this.shake.yra().Substring(6);
	}

	public int GetCapacity()
	{
		return this.shake.yrc();
	}

	public int GetPosition()
	{
		return this.outputLength;
	}

	public void WriteByte(byte d)
	{
		byte[] array = LengthPrefixEncoder.EncodeByte(d);
		this.shake.yra(array, 0, array.Length);
	}

	public void WriteChunk(byte[] d, int e, int x)
	{
		byte[] array = LengthPrefixEncoder.EncodeBytes(d, e, x);
		this.shake.yra(array, 0, array.Length);
	}

	private void WriteLengthSuffix(int d)
	{
		byte[] array = LengthPrefixEncoder.EncodeLengthSuffix(d * 8);
		this.shake.yra(array, 0, array.Length);
		this.needsSuffix = false;
	}

	public int ReadInto(byte[] d, int e)
	{
		return this.ReadChunk(d, e, this.GetPosition());
	}

	/// <summary>
	/// The suffix always encodes outputLength, not x, whatever count the caller asks for.
	/// </summary>
	public int ReadChunk(byte[] d, int e, int x)
	{
		if (this.needsSuffix)
		{
			this.WriteLengthSuffix(this.GetPosition());
		}
		int result = this.shake.ajrk(d, e, x);
		this.Flush();
		return result;
	}

	/// <summary>
	/// Only the first call after a Flush adds the zero suffix. Later calls add nothing and continue
	/// from the same state.
	/// </summary>
	public int PeekChunk(byte[] d, int e, int x)
	{
		if (this.needsSuffix)
		{
			this.WriteLengthSuffix(0);
		}
		return this.shake.ajrl(d, e, x);
	}

	public void Flush()
	{
		this.shake.yrd();
		this.needsSuffix = true;
	}

	private readonly wsq shake;

	private readonly int bitLength;

	private readonly int outputLength;

	private bool needsSuffix;

	private static readonly byte[] functionName = TextConverter.StringToBytes(StringTable2.Lookup(-2078002685));
}
