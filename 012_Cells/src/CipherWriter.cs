/*
 * Collects bytes in an internal buffer, then either signs them with a Signer or checks a signature
 * against them with a Verifier; both use a prefix copied at construction. Configure picks the mode
 * by casting the parameters to the matching type and clears the buffer, so bytes belong after that
 * call. Sign and Verify each throw InvalidOperationException when the writer is in the other mode
 * or has no matching key.
 */
using System;

internal sealed partial class CipherWriter : ByteSink
{
	public CipherWriter(byte[] prefix)
	{
		this.prefix = ByteUtil.Clone(prefix);
	}

	public string Description
	{
		get
		{
			return StringPool.Lookup(-188381131);
		}
	}

	public void Configure(bool forSigning, CipherParameters parameters)
	{
		this.forSigning = forSigning;
		if (forSigning)
		{
			// A parameters object of the wrong type fails this cast with InvalidCastException.
			this.signer = (Signer)parameters;
			this.verifier = null;
		}
		else
		{
			this.signer = null;
			this.verifier = (Verifier)parameters;
		}
		this.Finish();
	}

	public void AppendByte(byte value)
	{
		this.buffer.WriteByte(value);
	}

	public void AppendBytes(byte[] data, int offset, int count)
	{
		this.buffer.Write(data, offset, count);
	}

	public byte[] Sign()
	{
		if (!this.forSigning || this.signer == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188381127));
		}
		return this.buffer.GenerateSignature(this.signer, this.prefix);
	}

	public bool Verify(byte[] signature)
	{
		if (this.forSigning || this.verifier == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188380931));
		}
		return this.buffer.VerifySignature(this.verifier, this.prefix, signature);
	}

	public void Finish()
	{
		this.buffer.Reset();
	}

	private readonly byte[] prefix;

	private readonly CipherWriter.BufferStream buffer = new CipherWriter.BufferStream();

	private bool forSigning;

	private Signer signer;

	private Verifier verifier;
}
