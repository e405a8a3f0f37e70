/// <summary>
/// Keyed hash whose constructor uses the given key or, when the key is null, 64 random bytes from
/// the platform RNG. Both HashTransform instances and Offset 160 are assigned before ApplyKey runs,
/// so they already exist when the key is applied.
/// </summary>
internal sealed class KeyedDigest : KeyedHashBase
{
    internal KeyedDigest(byte[] key)
    {
        if (key == null)
        {
            key = new byte[64];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(key);
            }
        }

        this.innerHash = new HashTransform();
        this.clpy = new HashTransform();
        this.Offset = 160;
        this.ApplyKey(key);
    }
}
