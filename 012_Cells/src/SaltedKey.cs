/// <summary>
/// Holds a salt and a key given at construction; GetBuffer hands out the stored salt array itself,
/// GetSnapshot passes the key through ByteUtil.mhb, and Reset and SetBuffer do nothing.
/// </summary>
internal sealed class SaltedKey : IBufferSource
{
	protected byte[] Salt;

	protected byte[] Key;

	public SaltedKey(byte[] salt, byte[] key)
	{
		Salt = ByteUtil.mhb(salt);
		Key = ByteUtil.mhb(key);
	}

	public SaltedKey(string salt, byte[] key)
	{
		Salt = Base64Codec.aees(salt);
		Key = ByteUtil.mhb(key);
	}

	public void Reset()
	{
	}

	public void SetBuffer(byte[] buffer)
	{
	}

	public byte[] GetBuffer()
	{
		return Salt;
	}

	public byte[] GetSnapshot()
	{
		return ByteUtil.mhb(Key);
	}
}
