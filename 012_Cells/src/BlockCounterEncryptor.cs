/// <summary>
/// Fills a caller buffer with derived bytes, one output block of the wrapped BlockCipher at a time.
/// For each block, the cipher is fed the stored secret and then a DER-encoded sequence. That
/// sequence holds the algorithm identifier with a 1-based counter, optional party information and
/// the key size. Configure must run before Generate, because Generate reads the values that
/// Configure stores.
/// </summary>
internal sealed class BlockCounterEncryptor : BlockStreamBase
{
	private readonly BlockCipher cipher;

	private ObjectIdentifier algorithmId;

	private int keySize;

	private byte[] secret;

	private byte[] partyInfo;

	public BlockCounterEncryptor(BlockCipher a)
	{
		cipher = a;
	}

	/// <summary>
	/// Copies the four derivation inputs out of the argument, which must be a BlockStreamCipher or
	/// the cast throws.
	/// </summary>
	public void Configure(BinaryBase a)
	{
		BlockStreamCipher obj = (BlockStreamCipher)(object)a;
		algorithmId = obj.btzs();
		keySize = obj.btzt();
		secret = obj.btzu();
		partyInfo = obj.btzv();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BlockCipher Transform()
	{
		return cipher;
	}

	public int Generate(byte[] a, int b, int e)
	{
		// Throws when e bytes starting at offset b would run past the end of the buffer.
		if (a.Length - e < b)
		{
			throw new CipherException2(StringPool.Lookup(-188387332));
		}
		long num = e;
		int num2 = cipher.Length();
		if (num > 8589934591L)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188387374));
		}
		// The block count is the length rounded up to whole outputs: 40 bytes with a 32-byte
		// output gives (40 + 31) / 32 = 2 blocks, and a length of 0 runs no blocks.
		int num3 = (int)((num + num2 - 1L) / num2);
		byte[] array = new byte[cipher.Length()];
		// The counter starts at 1 and goes into each block's sequence, so the input differs from
		// block to block.
		uint num4 = 1u;
		for (int i = 0; i < num3; i++)
		{
			cipher.WriteBytes(secret, 0, secret.Length);
			DerSequence field = new DerSequence(new SerializableBase[2]
			{
				algorithmId,
				new AsnOctetString(ArrayUtil.bgqy(num4))
			});
			ElementCollection val = new ElementCollection(new SerializableBase[1] { (SerializableBase)field });
			// The party information element is written only when it was configured, and the key
			// size element follows in either case.
			if (partyInfo != null)
			{
				val.xgz((SerializableBase)new AsnContextTag(true, 0, (SerializableBase)new AsnOctetString(partyInfo)));
			}
			val.xgz((SerializableBase)new AsnContextTag(true, 2, (SerializableBase)new AsnOctetString(ArrayUtil.bgqy((uint)keySize))));
			byte[] array2 = new DerSequence((SerializableBase)val).TrySerialize();
			cipher.WriteBytes(array2, 0, array2.Length);
			cipher.CopyTo(array, 0);
			// A full block moves the offset forward, and the last block copies only what remains,
			// e.g. 8 of 32 bytes in the 40-byte case.
			if (e > num2)
			{
				System.Array.Copy(array, 0, a, b, num2);
				b += num2;
				e -= num2;
			}
			else
			{
				System.Array.Copy(array, 0, a, b, e);
			}
			num4++;
		}
		cipher.Flush();
		return (int)num;
	}
}
