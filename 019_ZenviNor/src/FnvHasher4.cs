/// <summary>
/// String hashing utility methods.
/// </summary>
internal sealed class FnvHasher4
{
	/// <summary>
	/// Hashes a GUID string into an ID.
	/// This is a one-way transformation from GUID to ID.
	/// </summary>
	/// <param name="guid">The GUID string.</param>
	/// <returns>the ID for the input GUID</returns>
	internal static uint ComputeHash(string guid)
	{
		uint hash = 0;

		// Hash each character of the guid in turn, using the 32bit Fowler/Noll/Vo hashing algorithm.
		// This has broadly the same features as CRC32 but is faster to compute

		if (guid != null)
		{
			hash = 2166136261;
			for (int i = 0; i < guid.Length; i++)
				hash = ((uint)guid[i] ^ hash) * 16777619;
		}

		return hash;
	}
}
