/// <summary>
/// Sets up an HmacAlgorithm keyed with the given bytes, or with 64 fresh random bytes when null,
/// using two HashState instances and akal set to 160.
/// </summary>
internal sealed class KeyedHasher : HmacAlgorithm
{
    internal KeyedHasher(byte[] param)
    {
        if (param == null)
        {
            param = new byte[64];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(param);
            }
        }
        innerHash = new HashState();
        outerHash = new HashState();
        akal = 8 * 20;
        SetKey(param);
    }
}
