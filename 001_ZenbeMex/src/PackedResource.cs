/*
 * Holds a header, key info, a BigNumber mode and a signature. Both byte arrays pass through
 * ByteArrayHelper.achy before being stored. Each getter returns the stored field itself, so every
 * call gives back the same array instance.
 */
#region Usings

using ZenbeMex.Fonts;
using ZenbeMex.Layout;

#endregion Usings

internal sealed class PackedResource
{
    protected byte[] headerBytes;
    protected ImageInfo keyInfo;
    protected BigNumber mode;
    protected byte[] signatureBytes;

    public PackedResource(byte[] header, ImageInfo keyInfo, BigNumber mode, byte[] signature)
    {
        headerBytes = ByteArrayHelper.achy(header);
        this.keyInfo = keyInfo;
        this.mode = mode;
        signatureBytes = ByteArrayHelper.achy(signature);
    }

    public ImageInfo GetKeyInfo()
    {
        return keyInfo;
    }

    public byte[] GetHeaderBytes()
    {
        return headerBytes;
    }

    public byte[] GetSignatureBytes()
    {
        return signatureBytes;
    }

    public BigNumber GetMode()
    {
        return mode;
    }
}
