/// <summary>
/// Sets up a keyed hash with two BufferedDigest instances and a 160-bit hash size; a null key is
/// replaced by 64 random bytes before InitializeKey runs.
/// </summary>
internal sealed class KeyedHasher : KeyedHashBase
{
	internal KeyedHasher(byte[] keyValue)
	{
		if (keyValue == null)
		{
			keyValue = new byte[64];
			using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				rng.GetBytes(keyValue);
			}
		}
		innerDigest = new BufferedDigest();
		outerDigest = new BufferedDigest();
		hashSize = 160;
		InitializeKey(keyValue);
	}
}
