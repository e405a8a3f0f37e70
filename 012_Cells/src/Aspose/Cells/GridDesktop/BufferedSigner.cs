/*
 * Collects message bytes in a SignatureBuffer, then signs or verifies all of them at once with the
 * key chosen by Configure. Configure must be called first: it sets the mode, keeps only the key
 * for that mode and empties the buffer. AppendByte and AppendBytes then add data, and Sign or
 * Verify works on everything appended since the last Finish.
 */
using System;

namespace Aspose.Cells.GridDesktop;

internal sealed partial class BufferedSigner : ByteSink
{
	private bool forSigning;

	private SigningKey signingKey;

	private FixedBlock verifyingKey;

	private readonly SignatureBuffer buffer = new SignatureBuffer();

	public BufferedSigner()
	{
	}

	public string Description()
	{
		return StringPool.Lookup(-188369209);
	}

	public void Configure(bool forSigning, CipherParameters parameters)
	{
		this.forSigning = forSigning;
		if (forSigning)
		{
			// The cast follows the mode, so passing a verifying key while forSigning is true
			// throws InvalidCastException.
			signingKey = (SigningKey)parameters;
			verifyingKey = null;
		}
		else
		{
			signingKey = null;
			verifyingKey = (FixedBlock)parameters;
		}
		Finish();
	}

	public void AppendByte(byte input)
	{
		buffer.WriteByte(input);
	}

	public void AppendBytes(byte[] input, int offset, int length)
	{
		buffer.Write(input, offset, length);
	}

	public byte[] Sign()
	{
		if (!forSigning || signingKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369195));
		}
		return buffer.Sign(signingKey);
	}

	public bool Verify(byte[] signature)
	{
		if (forSigning || verifyingKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369269));
		}
		return buffer.Verify(verifyingKey, signature);
	}

	public void Finish()
	{
		// Discards appended bytes so the next message starts empty; Configure calls this too.
		buffer.Reset();
	}
}
