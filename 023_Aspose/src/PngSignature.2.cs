/// <summary>
/// Exposes a fixed eight-byte array; GetSignature returns that shared instance itself, not a copy.
/// </summary>
internal sealed class PngSignature
{
    private static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

    public PngSignature()
    {
    }

    public static byte[] GetSignature()
    {
        return signature;
    }
}
