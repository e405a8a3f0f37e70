/*
 * Recognises a stream by two big-endian Int32 values in 8 bytes read from the container. It then
 * reads a length-prefixed block that follows them into a ColorBalanceBlock.
 */
using SelneNo;
using SelneNo.CoreExceptions;

[Label]
internal sealed class SignatureLoader : ImageLoaderBase
{
    public SignatureLoader()
    {
    }

    public bool CanLoad(StreamContainer container, int maxHeaderSize)
    {
        bool flag = false;
        byte[] buffer = new byte[8];
        // A short read returns false without comparing anything.
        if (container.Read(buffer) == 8)
        {
            int signature = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(buffer, 4);
            flag = ((signature == 943868237) && (1651273315 == key));
        }

        return flag;
    }

    public ImageHeaderBase Load(StreamContainer container, int maxHeaderSize)
    {
        container.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(container, 4L), 0);
        // The length must be non-negative and no larger than the bytes remaining after the prefix.
        if (length < 0 || (long)length > container.Length - container.Position)
        {
            throw new ImageException("The color balance block length is out of range.");
        }

        return new ColorBalanceBlock(PsdStrings.ReadBytes(container, length));
    }
}
