/// <summary>
/// Every call returns new arrays filled with zeros.
/// </summary>
internal static class KeyMaterial
{
    public static byte[] GetSaltBytes()
    {
        return new byte[8];
    }

    public static byte[] GetPublicKeyBlob()
    {
        return new byte[160];
    }
}
