/*
 * Buffers message bytes in a block cipher and turns them into a signature, or checks one, through
 * a header format and an encoder. Configure must run first: it fixes the mode, checks the key
 * suits it, flushes the buffer and initialises the format; the bytes fed in afterwards are what
 * Sign or Verify read back.
 */
using System;

internal sealed class SecureChannel : ByteSink
{
	public SecureChannel(HeaderFormat format, BlockCipher cipher)
	{
		this.format = format;
		this.cipher = cipher;
		this.encoder = SecretRecovery.Instance;
	}

	public SecureChannel(efp format, BlockCipher cipher, IEncoder encoder)
	{
		this.format = format;
		this.cipher = cipher;
		this.encoder = encoder;
	}

	public string Description
	{
		get
		{
			return this.cipher.Description + StringPool.Lookup(-188291660) + this.format.oup();
		}
	}

	public void Configure(bool forSigning, CipherParameters parameters)
	{
		this.forSigning = forSigning;
		FlaggedEquatable key;
		// A wrapper is unwrapped to its inner key; parameters that are not a FlaggedEquatable fail
		// with InvalidCastException.
		if (parameters is AuthOptionsWrapper)
		{
			key = (FlaggedEquatable)((AuthOptionsWrapper)parameters).zbc();
		}
		else
		{
			key = (FlaggedEquatable)parameters;
		}
		// The key's flag must match the mode: set for signing, clear for verifying.
		if (forSigning && !key.GetFlag())
		{
			throw new CryptoException(StringPool.Lookup(-188369877));
		}
		if (!forSigning && key.GetFlag())
		{
			throw new CryptoException(StringPool.Lookup(-188369897));
		}
		this.Finish();
		this.format.oup(forSigning, parameters);
	}

	public void AppendByte(byte value)
	{
		this.cipher.WriteByte(value);
	}

	public void AppendBytes(byte[] buffer, int offset, int length)
	{
		this.cipher.WriteBytes(buffer, offset, length);
	}

	public byte[] Sign()
	{
		// Because forSigning starts false, calling Sign before Configure(true, ...) throws here.
		if (!this.forSigning)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369665));
		}
		byte[] data = new byte[this.cipher.Length()];
		this.cipher.CopyTo(data, 0);
		BigNumber2[] value = this.format.oup(data);
		try
		{
			return this.encoder.EncodeAll(this.GetSignatureKey(), value[0], value[1]);
		}
		catch (Exception)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369729));
		}
	}

	public bool Verify(byte[] signature)
	{
		if (this.forSigning)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188369762));
		}
		byte[] data = new byte[this.cipher.Length()];
		this.cipher.CopyTo(data, 0);
		try
		{
			// Decoding or format errors, including a malformed signature, are reported as false
			// rather than thrown.
			BigNumber2[] parts = this.encoder.EncodeParts(this.GetSignatureKey(), signature);
			return this.format.oup(data, parts[0], parts[1]);
		}
		catch (Exception)
		{
			return false;
		}
	}

	public void Finish()
	{
		this.cipher.Flush();
	}

	protected BigNumber2 GetSignatureKey()
	{
		if (this.format is efp)
		{
			return ((efp)this.format).ouq();
		}
		return null;
	}

	private readonly HeaderFormat format;

	private readonly BlockCipher cipher;

	private readonly IEncoder encoder;

	private bool forSigning;
}
