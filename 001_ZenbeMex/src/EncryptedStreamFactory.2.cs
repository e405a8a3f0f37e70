/*
 * Draws random key material for an encrypted package. SetValue supplies the random source and
 * descriptor and must run before GetValue. GetValue makes two keys and a salt, stores the salt on
 * the descriptor's parameters, and hashes the first key with it through MerkleTree.
 */
using System;

/// <summary>
/// Creates the key material for a new encrypted package.
/// </summary>
internal sealed class EncryptedStreamFactory : IValueHolder4
{
	private RandomSource3 mRandom;
	private GlyphKind mDescriptor;

	public EncryptedStreamFactory()
	{
	}

	public void SetValue(CountedItem item)
	{
		mRandom = item.GetSource();
		// Throws InvalidCastException when the item is not a ProtectionDescriptor.
		mDescriptor = ((ProtectionDescriptor)item).GetDescriptor();
	}

	public QueryPair GetValue()
	{
		TreeParameters parameters = mDescriptor.GetParameters();
		byte[] salt;
		BytePair2 keys;

		if (parameters is TreeParameters.AgileVerifier)
		{
			// Agile parameters take one draw of three key sizes, split in order into the first
			// key, the second key and the salt.
			byte[] block = NextBytes(parameters.KeySize * 3);
			byte[] first = new byte[parameters.KeySize];
			byte[] second = new byte[parameters.KeySize];
			salt = new byte[parameters.KeySize];
			Array.Copy(block, 0, first, 0, parameters.KeySize);
			Array.Copy(block, parameters.KeySize, second, 0, parameters.KeySize);
			Array.Copy(block, parameters.KeySize * 2, salt, 0, parameters.KeySize);
			keys = new BytePair2(first, second);
		}
		else
		{
			keys = new BytePair2(NextBytes(parameters.KeySize), NextBytes(parameters.KeySize));
			salt = NextBytes(parameters.KeySize);
		}

		parameters.SetSalt(salt);
		BytePair keyPair = new BytePair(salt, new MerkleTree(parameters, keys.primary, salt).Hash);
		return new QueryPair(new KeyPairSerializer(mDescriptor, keyPair), new ProtectedBlob(mDescriptor, keys, keyPair));
	}

	private byte[] NextBytes(int count)
	{
		return RandomSource3.GetBytes(mRandom, count);
	}
}
