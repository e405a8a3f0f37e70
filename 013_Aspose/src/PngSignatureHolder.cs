/// <summary>
/// Holds one static eight-byte array; GetSignature returns that same array instance, not a copy, to
/// every caller.
/// </summary>
internal sealed class PngSignatureHolder {
    public PngSignatureHolder() {
    }

    private static readonly byte[] signature = new byte[8] { 137, 80, 78, 71, 13, 10, 26, 10 };

    public static byte[] GetSignature() {
        return signature;
    }
}
