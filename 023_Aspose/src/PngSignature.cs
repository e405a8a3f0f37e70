/// <summary>
/// Holds one static eight-byte array; GetSignature hands out that same shared instance, not a copy.
/// </summary>
internal sealed class PngSignature
{
    private static readonly byte[] signature = new byte[8] { 137, 80, 78, 71, 13, 10, 26, 10 };

    public PngSignature()
    {
    }

    public static byte[] GetSignature()
    {
        return signature;
    }
}
