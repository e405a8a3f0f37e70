/*
 * Signs or verifies a byte stream. Bytes appended through AppendByte or AppendBytes go into the
 * prehash object, and Sign or Verify then combines its output with the stored context and the key
 * set by Configure. Configure must run first to choose the mode, and Sign and Verify each throw
 * when called in the other mode.
 */
using System;

internal sealed class AuthenticatedCipher : ByteSink
{
	private readonly byte[] context;

	private bool forSigning;

	private Signer privateKey;

	private Verifier publicKey;

	private readonly igs prehash = gul.bhuu();

	public AuthenticatedCipher(byte[] context)
	{
		this.context = ByteUtil.mhb(context);
	}

	public string Description
	{
		get
		{
			return StringPool.Lookup(-188381010);
		}
	}

	public void Configure(bool forSigning, CipherParameters parameters)
	{
		this.forSigning = forSigning;
		if (forSigning)
		{
			privateKey = (Signer)parameters;
			publicKey = null;
		}
		else
		{
			privateKey = null;
			publicKey = (Verifier)parameters;
		}
		// Flushing here discards the effect of any bytes appended before reconfiguring, so the new
		// mode starts from fresh input.
		Finish();
	}

	public void AppendByte(byte value)
	{
		((BlockCipher)prehash).WriteByte(value);
	}

	public void AppendBytes(byte[] buffer, int offset, int length)
	{
		((BlockCipher)prehash).WriteBytes(buffer, offset, length);
	}

	public byte[] Sign()
	{
		if (!forSigning || privateKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188380996));
		}
		byte[] hash = new byte[gul.bhug];
		// Sign throws rather than signing when the prehash yields a byte count other than
		// gul.bhug.
		if (gul.bhug != prehash.bqyu(hash, 0, gul.bhug))
		{
			throw new InvalidOperationException(StringPool.Lookup(-188380776));
		}
		byte[] signature = new byte[Signer.auwf];
		privateKey.auwi(gul.gum.Prehash, context, hash, 0, gul.bhug, signature, 0);
		return signature;
	}

	public bool Verify(byte[] signature)
	{
		if (forSigning || publicKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188380302));
		}
		// A wrong-length signature is rejected without running the check below, so Finish is
		// called here to flush the appended input.
		if (gul.bhuj != signature.Length)
		{
			Finish();
			return false;
		}
		byte[] keyBytes = publicKey.aarx();
		return gul.bhut(signature, 0, keyBytes, 0, context, prehash);
	}

	public void Finish()
	{
		prehash.Flush();
	}
}
