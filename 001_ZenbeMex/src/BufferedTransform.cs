/*
 * Collects every byte passed to the transform in a memory buffer and hands the whole buffer in one
 * piece to the DataCipher given at construction, only when FinalizeOutput or ProcessFinalBlock is
 * called. The per-byte and per-block methods therefore return null or zero and produce no output
 * of their own. The buffer is emptied after each final call, so one instance can process several
 * messages in turn.
 */
using System;
using System.IO;
using System.Linq;

internal sealed class BufferedTransform : BlockTransform3
{
	public BufferedTransform(DataCipher supportingEncoding)
	{
		if (supportingEncoding == null) throw new ArgumentNullException("supportingEncoding");
		this.supportingEncoding = supportingEncoding;
	}

	public override string Label
	{
		get { return "memoryStreamAdapter"; }
	}

	public override void SetEncrypting(bool encrypting, ICipherParameters parameters)
	{
		this.encrypting = encrypting;
		throw new NotImplementedException("memoryStreamAdapter");
	}

	public override int GetBlockSize()
	{
		return 0;
	}

	public override int ComputeOutputSize(int outputLength)
	{
		if (this.supportingEncoding == null) throw new InvalidOperationException("gg");
		// The size counts bytes already buffered plus the new ones, because all of them are
		// emitted together at the end.
		int length = outputLength + Convert.ToInt32(this.memoryStream.Length);
		if (!this.encrypting)
		{
			return length - 20;
		}
		else
		{
			return length + 20;
		}
	}

	public override int GetPadding(int length)
	{
		return 0;
	}

	public override byte[] TransformByte(byte b)
	{
		this.memoryStream.WriteByte(b);
		return null;
	}

	public override int TransformByteInto(byte b, byte[] chars, int idx)
	{
		this.memoryStream.WriteByte(b);
		return 0;
	}

	public override byte[] AppendBlock(byte[] b, int idx, int len)
	{
		if (b == null) throw new ArgumentNullException("ggg");
		if (idx < 0) throw new ArgumentException("asda");
		if (len < 0) throw new ArgumentException("fff");
		// All range checks run before writing, so a bad range leaves the buffer unchanged.
		if ((idx + len) > b.Length) throw new ArgumentException("fffff");
		this.memoryStream.Write(b, idx, len);
		return null;
	}

	public override byte[] FinalizeOutput()
	{
		byte[] bytes = this.memoryStream.ToArray();

		// ToArray returns a separate array, so clearing the stream here does not affect bytes, and
		// the next message starts from an empty buffer.
		this.ClearBuffer();
		return this.supportingEncoding.InterpretData(bytes, 0, bytes.Length);
	}

	public override byte[] ProcessFinalBlock(byte[] b, int idx, int len)
	{
		this.AppendBlock(b, idx, len);
		return this.FinalizeOutput();
	}

	public override void ClearBuffer()
	{
		this.memoryStream.SetLength(0);
	}

	readonly DataCipher supportingEncoding;
	bool encrypting;
	MemoryStream memoryStream = new MemoryStream();
}
