/// <summary>
/// Three static methods each pass their arguments to the host instance's ardl with the embedded
/// resource stream and a fixed selector string, then cast the result to bool or byte[]. The
/// comparison and derivation happen inside that call, and a non-null result of another type makes
/// the cast throw InvalidCastException.
/// </summary>
internal static class SignatureVerifier
{
    internal static bool VerifySignature(byte[] aColorTable, byte[] aTransUnknown, byte[] bColorTable, byte[] bTransUnknown)
    {
        bool result = (bool)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "rDcis;c6K0", new object[]{aColorTable, aTransUnknown, bColorTable, bTransUnknown});
        return result;
    }

    internal static bool VerifyDigest(byte[] aColorTable, byte[] aTransUnknown, byte[] bColorTable, byte[] bTransUnknown)
    {
        bool result = (bool)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "W)Zhs;c6K8", new object[]{aColorTable, aTransUnknown, bColorTable, bTransUnknown});
        return result;
    }

    internal static byte[] DeriveKeyBytes(byte[] reducedColorTable, byte[] transUnknown, int maxVal)
    {
        byte[] result = (byte[])EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "oMnmj;c6K`", new object[]{reducedColorTable, transUnknown, maxVal});
        return result;
    }
}
