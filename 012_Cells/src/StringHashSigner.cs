/// <summary>
/// Hashes a string with a keyed hasher initialized from the base class's key text, salt and
/// iteration count.
/// </summary>
internal sealed class StringHashSigner : StringHasherBase
{
	internal override HashResult HashString(string a)
	{
		KeyedHasher hasher = new KeyedHasher();
		byte[] keyBytes = Utf8Encoding.GetBytes(KeyText);
		byte[] salt = Salt;
		hasher.Initialize(keyBytes, salt, IterationCount);
		return (HashResult)hasher.ComputeHash(a, TextEncoding.Default.GetBytes(a));
	}
}
