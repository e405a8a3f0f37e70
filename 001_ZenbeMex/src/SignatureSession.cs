/// <summary>
/// Buffers message bytes and signs or verifies them through an IMetaStore that produces or checks
/// two big numbers, with an IRangeMapper converting between those numbers and signature bytes.
/// SetKey fixes the direction and clears the buffer, WriteByte and WriteBlock append to it, and
/// Sign or Verify reads the buffered bytes out in full.
/// </summary>
internal sealed class SignatureSession : AuthenticatorBase
{
	private readonly IMetaStore store;

	private readonly ByteBuffer3 buffer;

	private readonly IRangeMapper mapper;

	/// <summary>
	/// Set by SetKey; Sign requires it to be true and Verify requires it to be false.
	/// </summary>
	private bool forSigning;

	public SignatureSession(IMetaStore algorithm, ByteBuffer3 buffer)
		: this(algorithm, buffer, (IRangeMapper)Defaults2.cubu)
	{
	}

	public SignatureSession(IMetaStore algorithm, ByteBuffer3 buffer, IRangeMapper spinSupport)
	{
		store = algorithm;
		this.buffer = buffer;
		mapper = spinSupport;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetLabel()
	{
		return buffer.aaoo() + jqq.cgza(1246072002) + store.GetName();
	}

	public void SetKey(bool forEncryption, BinaryItemBase key)
	{
		forSigning = forEncryption;
		KeyWrapper wrapper = key as KeyWrapper;
		// A KeyWrapper is unwrapped with ebeu() so the check below sees the inner key, while the
		// store still receives the key as passed.
		ItemResult result = ((wrapper != null) ? ((ItemResult)wrapper.ebeu()) : ((ItemResult)key));
		// Signing needs a key whose crxt() is true and verification one whose crxt() is false; a
		// mismatch throws CryptoException.
		if (forEncryption && !result.crxt())
		{
			throw new CryptoException(jqq.cgza(1246142940));
		}
		if (!forEncryption && result.crxt())
		{
			throw new CryptoException(jqq.cgza(1246142896));
		}
		// Flush runs before the store is keyed, so bytes written earlier do not enter the next
		// signature.
		Flush();
		store.SetFlag(forEncryption, key);
	}

	public void WriteByte(byte input)
	{
		buffer.aaoo(input);
	}

	public void WriteBlock(byte[] input, int inOff, int len)
	{
		buffer.aaoo(input, inOff, len);
	}

	public int GetSignatureSize()
	{
		// The size depends only on the store's root value, mapped through the mapper.
		return mapper.MapIndex(GetKeyInfo());
	}

	public byte[] Sign()
	{
		if (!forSigning)
		{
			throw new System.InvalidOperationException(jqq.cgza(1246142856));
		}
		// The buffered bytes are read into an array of the buffer's aaop() length.
		byte[] array = new byte[buffer.aaop()];
		buffer.aaoo(array, 0);
		BigNumber[] array2 = store.GetTokens(array);
		try
		{
			// Any failure while mapping the two tokens is rethrown as InvalidOperationException,
			// without the inner exception.
			return mapper.MapRange(GetKeyInfo(), array2[0], array2[1]);
		}
		catch (System.Exception)
		{
			throw new System.InvalidOperationException(jqq.cgza(1246142792));
		}
	}

	public bool Verify(byte[] input)
	{
		if (forSigning)
		{
			throw new System.InvalidOperationException(jqq.cgza(1246142767));
		}
		byte[] array = new byte[buffer.aaop()];
		buffer.aaoo(array, 0);
		try
		{
			// A mapping error returns false in the same way a failed match does, rather than
			// throwing.
			BigNumber[] array2 = mapper.MapBytes(GetKeyInfo(), input);
			return store.Match(array, array2[0], array2[1]);
		}
		catch (System.Exception)
		{
			return false;
		}
	}

	public void Flush()
	{
		buffer.aaor();
	}

	protected BigNumber GetKeyInfo()
	{
		return store.GetRoot();
	}
}
