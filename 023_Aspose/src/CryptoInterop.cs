/// <summary>
/// Each method packs its arguments into an object array and passes them, with ResourceLoader's
/// stream and an empty string, to the host's nbd call, then casts the result to bool or byte[].
/// </summary>
internal static class CryptoInterop
{
	internal static bool VerifySignature(byte[] data, byte[] signature, byte[] publicKey, byte[] parameters)
	{
		object[] args = new object[4] { data, signature, publicKey, parameters };
		// The cast throws if nbd returns anything other than a bool.
		return (bool)ResourceLoader.GetHost().nbd(ResourceLoader.GetStream(), "", args);
	}

	internal static bool VerifyDigest(byte[] data, byte[] signature, byte[] publicKey, byte[] parameters)
	{
		object[] args = new object[4] { data, signature, publicKey, parameters };
		return (bool)ResourceLoader.GetHost().nbd(ResourceLoader.GetStream(), "", args);
	}

	internal static byte[] GetBlock(byte[] data, int index)
	{
		object[] args = new object[2] { data, index };
		return (byte[])ResourceLoader.GetHost().nbd(ResourceLoader.GetStream(), "", args);
	}
}
