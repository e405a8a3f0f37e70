// ----------------------------------------------------------------------
// Description:
//     Contains password shared by all containing readers, and reference to the
//     shared low-level primitive xor stream reader.
// ----------------------------------------------------------------------
internal sealed class KeyedCipher : RecordEntry2, IBlockSource
{
	protected readonly byte[] key;

	protected readonly IByteReader cipherMode;

	protected readonly int rounds;

	/// <summary>
	/// When no length is given, GetBlockLength reports 4.
	/// </summary>
	public KeyedCipher(byte[] password, IByteReader sharedReader)
		: this(password, sharedReader, 4)
	{
	}

	public KeyedCipher(byte[] password, IByteReader sharedReader, int xorKeyLength)
	{
		// key holds what achy returns for the password. GetBlock hands out that same array, so
		// changes through it are seen by every holder.
		key = ByteArrayHelper.achy(password);
		cipherMode = sharedReader;
		rounds = xorKeyLength;
	}

	public byte[] GetBlock()
	{
		return key;
	}

	public IByteReader GetDescriptor()
	{
		return cipherMode;
	}

	public int GetBlockLength()
	{
		return rounds;
	}
}
