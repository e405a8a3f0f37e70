/// <summary>
/// Feeds the data to be signed to both a signer and a separate digest, then builds a one-pass
/// header and a final signature packet. Start must come first: it configures the signer for signing
/// with the binding's key, optionally with a random source. It also resets the digest and the line
/// state. Type 1 is treated as text with CR LF line endings; other types pass bytes through
/// unchanged.
/// </summary>
internal sealed class SignatureWriter
{
	private Certificate keyAlgorithm;

	private HashAlgorithmId hashAlgorithm;

	private TagBinding binding;

	private ByteSink signer;

	private BlockCipher digest;

	private int signatureType;

	private byte lastByte;

	public SignatureWriter(Certificate keyAlgorithm, HashAlgorithmId hashAlgorithm)
	{
		this.keyAlgorithm = keyAlgorithm;
		this.hashAlgorithm = hashAlgorithm;
		this.digest = Decryptor.CreateDigest(ParameterBuilder.GetDigestName(hashAlgorithm));
		this.signer = CipherFactory3.CreateSigner(ParameterBuilder.GetSignatureName(keyAlgorithm, hashAlgorithm));
	}

	public void Start(int signatureType, TagBinding binding)
	{
		this.Start(signatureType, binding, null);
	}

	public void Start(int signatureType, TagBinding binding, RandomSource3 random)
	{
		this.binding = binding;
		this.signatureType = signatureType;
		try
		{
			CipherParameters parameters = binding.GetDescriptor();
			if (random != null)
			{
				parameters = new AuthOptionsWrapper((CipherParameters)binding.GetDescriptor(), random);
			}
			this.signer.Configure(true, parameters);
		}
		catch (CryptoException ex)
		{
			throw new WrapperException(StringPool.Lookup(-188290149), ex);
		}
		this.digest.Flush();
		this.lastByte = 0;
	}

	public void WriteByte(byte value)
	{
		if (signatureType == 1)
		{
			this.WriteTextByte(value);
		}
		else
		{
			this.UpdateByte(value);
		}
	}

	/// <summary>
	/// CR always writes CR LF. An LF right after a CR is dropped because its pair was already
	/// written, and a lone LF also becomes CR LF. Example: a LF b CR LF c is fed as a CR LF b CR LF
	/// c. lastByte carries over between calls, so a CR LF split across buffers is handled.
	/// </summary>
	private void WriteTextByte(byte value)
	{
		if (value == 13)
		{
			this.WriteLineEnding();
		}
		else if (value == 10)
		{
			if (lastByte != 13)
			{
				this.WriteLineEnding();
			}
		}
		else
		{
			this.UpdateByte(value);
		}
		lastByte = value;
	}

	private void WriteLineEnding()
	{
		this.UpdateByte(13);
		this.UpdateByte(10);
	}

	private void UpdateByte(byte value)
	{
		this.signer.AppendByte(value);
		this.digest.WriteByte(value);
	}

	public void WriteBytes(byte[] buffer)
	{
		if (signatureType == 1)
		{
			for (int i = 0; i != buffer.Length; i++)
			{
				this.WriteTextByte(buffer[i]);
			}
		}
		else
		{
			this.signer.AppendBytes(buffer, 0, buffer.Length);
			this.digest.WriteBytes(buffer, 0, buffer.Length);
		}
	}

	public void WriteBytes(byte[] buffer, int offset, int length)
	{
		if (signatureType == 1)
		{
			int num = offset + length;
			int num2 = offset;
			while (num2 != num)
			{
				this.WriteTextByte(buffer[num2]);
				num2++;
			}
		}
		else
		{
			this.signer.AppendBytes(buffer, offset, length);
			this.digest.WriteBytes(buffer, offset, length);
		}
	}

	public OnePassSignaturePacket2 CreateResult(bool isNested)
	{
		return new OnePassSignaturePacket2(new OnePassSignaturePacket(this.signatureType, this.hashAlgorithm, this.keyAlgorithm, this.binding.GetIdentifier(), isNested));
	}

	public ProtocolWriter ProduceSignature()
	{
		// The trailer is the type byte followed by the low 32 bits of this time value, most
		// significant byte first. It is fed to the signer and the digest before signing, and the
		// message gets the value times 1000.
		long num = DateConverter2.CurrentTimeMillis() / 1000L;
		byte[] array = new byte[]
		{
			(byte)this.signatureType,
			(byte)(num >> 24),
			(byte)(num >> 16),
			(byte)(num >> 8),
			(byte)num
		};
		this.signer.AppendBytes(array, 0, array.Length);
		this.digest.WriteBytes(array, 0, array.Length);
		byte[] array2 = this.signer.Sign();
		byte[] array3 = Decryptor.DoFinal(this.digest);
		// Only the first two digest bytes go into the packet.
		byte[] array4 = new byte[]
		{
			array3[0],
			array3[1]
		};
		// RSA key types convert the raw signature with ToRsaValues; every other type uses
		// ToDsaValues.
		BitFieldValue[] array5 = (this.keyAlgorithm == Certificate.RsaSign || this.keyAlgorithm == Certificate.RsaGeneral) ? ParameterBuilder.ToRsaValues(array2) : ParameterBuilder.ToDsaValues(array2);
		return new ProtocolWriter(new Message2(3, this.signatureType, this.binding.GetIdentifier(), this.keyAlgorithm, this.hashAlgorithm, num * 1000L, array4, array5));
	}
}
