/// <summary>
/// Signs and verifies a digest of appended bytes, with the arithmetic delegated to format.
/// Configure sets the mode and checks that the key's flag matches it. It flushes the digest and
/// then initializes format. A signature has a fixed length of twice the digest length, holding two
/// numbers, each right-aligned in its own half.
/// </summary>
internal sealed class SignatureProcessor : ByteSink
{
	private readonly BlockCipher digest;

	private readonly HeaderFormat format;

	private readonly int signatureLength;

	private int halfLength;

	private bool forSigning;

	public string Description
	{
		get
		{
			return digest.Description + StringPool.Lookup(-188291660) + format.oup();
		}
	}

	public SignatureProcessor(HeaderFormat format, BlockCipher digest)
	{
		this.format = format;
		this.digest = digest;
		halfLength = digest.Length();
		signatureLength = halfLength * 2;
	}

	public void Configure(bool signing, CipherParameters parameters)
	{
		forSigning = signing;
		FlaggedEquatable key;
		// A wrapper is unwrapped with zbc to reach the key whose flag is checked, but format still
		// receives the original parameters.
		if (parameters is AuthOptionsWrapper wrapper)
		{
			key = (FlaggedEquatable)wrapper.zbc();
		}
		else
		{
			key = (FlaggedEquatable)parameters;
		}
		// Signing needs a key whose flag is set, and verifying needs one whose flag is clear.
		if (signing && !key.GetFlag())
		{
			throw new CryptoException(StringPool.Lookup(-188369877));
		}
		if (!signing && key.GetFlag())
		{
			throw new CryptoException(StringPool.Lookup(-188369897));
		}
		Finish();
		format.oup(signing, parameters);
	}

	public void AppendByte(byte input)
	{
		digest.WriteByte(input);
	}

	public void AppendBytes(byte[] input, int offset, int length)
	{
		digest.WriteBytes(input, offset, length);
	}

	public byte[] Sign()
	{
		if (!forSigning)
		{
			throw new System.InvalidOperationException(StringPool.Lookup(-188380545));
		}
		byte[] array = new byte[digest.Length()];
		digest.CopyTo(array, 0);
		try
		{
			BigNumber2[] array2 = format.oup(array);
			byte[] array3 = new byte[signatureLength];
			byte[] array4 = array2[0].anwf();
			byte[] array5 = array2[1].anwf();
			// array2[1] goes right-aligned into the first half and array2[0] into the second. With
			// a 32-byte digest, a 31-byte value starts at offset 1 of its 32-byte half. A value
			// longer than the half gives a negative index, which throws and is wrapped in ack.
			array5.CopyTo(array3, halfLength - array5.Length);
			array4.CopyTo(array3, signatureLength - array4.Length);
			return array3;
		}
		catch (System.Exception ex)
		{
			throw new ack(ex.Message, ex);
		}
	}

	public bool Verify(byte[] signature)
	{
		if (forSigning)
		{
			throw new System.InvalidOperationException(StringPool.Lookup(-188369762));
		}
		byte[] array = new byte[digest.Length()];
		digest.CopyTo(array, 0);
		BigNumber2 first = default(BigNumber2);
		BigNumber2 second = default(BigNumber2);
		try
		{
			// The halves are read in the layout Sign writes: the second half becomes first and the
			// first half becomes second, each parsed as a positive number.
			first = new BigNumber2(1, signature, halfLength, halfLength);
			second = new BigNumber2(1, signature, 0, halfLength);
		}
		catch (System.Exception ex)
		{
			throw new ack(StringPool.Lookup(-188380614), ex);
		}
		return format.oup(array, first, second);
	}

	public void Finish()
	{
		digest.Flush();
	}
}
