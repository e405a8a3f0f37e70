/// <summary>
/// Defines <see cref="PngSignature" />
/// </summary>
internal sealed class PngSignature
{
    /// <summary>
    /// Defines the signature
    /// </summary>
    private static readonly byte[] signature = new[] { (byte)137, (byte)80, (byte)78, (byte)71, (byte)13, (byte)10, (byte)26, (byte)10 };
    /// <summary>
    /// The GetSignature
    /// </summary>
    /// <returns>The <see cref="byte[]"/></returns>
    public static byte[] GetSignature()
    {
        return signature;
    }
}
