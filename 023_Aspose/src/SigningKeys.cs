/// <summary>
/// Each call allocates and returns a new array: 8 bytes from PublicKeyToken and 148 from
/// PublicKeyBlob.
/// </summary>
internal static class SigningKeys
{
    public static byte[] PublicKeyToken()
    {
        byte[] result = new byte[8];
        return result;
    }

    public static byte[] PublicKeyBlob()
    {
        byte[] result = new byte[148];
        return result;
    }
}
