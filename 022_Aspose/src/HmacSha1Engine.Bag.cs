/*
 * Sets up a 160-bit keyed hash with separate inner and outer contexts, then passes the key to vcw.
 */
using System.Security.Cryptography;

internal sealed class HmacSha1Engine : KeyedHashBase
{
	internal HmacSha1Engine(byte[] key)
	{
		// A null key is replaced by 64 random bytes.
		if (key == null)
		{
			key = new byte[64];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(key);
			}
		}
		this.innerContext = new CustomNodeBase();
		this.outerContext = new CustomNodeBase();
		this.hashSizeBits = 160;
		vcw(key);
	}
}
