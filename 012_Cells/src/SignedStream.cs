/*
 * Feeds appended bytes into the digest; Sign or Verify copies the digest's current output and
 * passes it through the cipher. Configure must be called first to pick the mode. Sign throws
 * InvalidOperationException unless the mode is signing, and Verify throws it unless the mode is
 * verifying.
 */
using System;

internal sealed class SignedStream : ByteSink
{
	private readonly ICipherTransform cipher;

	private readonly BlockCipher digest;

	private bool forSigning;

	public SignedStream(ICipherTransform cipher, BlockCipher digest)
	{
		this.cipher = cipher;
		this.digest = digest;
	}

	public string Description
	{
		get
		{
			return StringPool.Lookup(-188380375) + this.cipher.Label + StringPool.Lookup(-187744852) + this.digest.Description + StringPool.Lookup(-187749573);
		}
	}

	/// <summary>
	/// The key's flag must be set for signing and clear for verifying, otherwise CryptoException is
	/// thrown. An AuthOptionsWrapper is unwrapped only for this check; cipher.Apply still receives
	/// the original parameters.
	/// </summary>
	public void Configure(bool forSigning, CipherParameters parameters)
	{
		this.forSigning = forSigning;
		FlaggedEquatable key;
		if (parameters is AuthOptionsWrapper)
		{
			key = (FlaggedEquatable)((AuthOptionsWrapper)parameters).zbc();
		}
		else
		{
			key = (FlaggedEquatable)parameters;
		}
		if (forSigning && !key.GetFlag())
		{
			throw new CryptoException(StringPool.Lookup(-188380354));
		}
		if (!forSigning && key.GetFlag())
		{
			throw new CryptoException(StringPool.Lookup(-188380390));
		}
		// The digest is flushed through Finish before the cipher is set up for the new mode.
		this.Finish();
		this.cipher.Apply(forSigning, parameters);
	}

	public void AppendByte(byte input)
	{
		this.digest.WriteByte(input);
	}

	public void AppendBytes(byte[] input, int offset, int length)
	{
		this.digest.WriteBytes(input, offset, length);
	}

	public byte[] Sign()
	{
		if (!this.forSigning)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188380222));
		}
		byte[] array = new byte[this.digest.Length()];
		this.digest.CopyTo(array, 0);
		return this.cipher.Transform(array, 0, array.Length);
	}

	public bool Verify(byte[] signature)
	{
		if (this.forSigning)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188380288));
		}
		byte[] array = new byte[this.digest.Length()];
		this.digest.CopyTo(array, 0);
		bool result;
		try
		{
			byte[] array2 = this.cipher.Transform(signature, 0, signature.Length);
			// Shorter cipher output is left-padded with zero bytes to the digest length; 19 bytes
			// against a 20-byte digest gain one leading zero.
			if (array2.Length < array.Length)
			{
				byte[] array3 = new byte[array.Length];
				Array.Copy(array2, 0, array3, array3.Length - array2.Length, array2.Length);
				array2 = array3;
			}
			result = ByteUtil.mhc(array2, array);
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}

	public void Finish()
	{
		this.digest.Flush();
	}
}
