/// <summary>
/// Builds a keyed session from the given key, or from a fresh key when none is supplied. Two new
/// ByteAccumulator instances become the inner and outer hashes before Transform is run on the key.
/// </summary>
internal sealed class KeyedSession : HmacTransform
{
    internal KeyedSession(byte[] key)
    {
        // A null key is replaced by 64 bytes from the platform cryptographic random generator.
        if ((key == null))
        {
            key = new byte[64];
            using (System.Security.Cryptography.RandomNumberGenerator generator = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                generator.GetBytes(key);
            }
        }
        this.innerHash = new ByteAccumulator();
        this.outerHash = new ByteAccumulator();
        this.position = 160;
        this.Transform(key);
    }
}
