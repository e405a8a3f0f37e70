/// <summary>
/// Detects and reads a knockout setting block.
/// </summary>
[Tag]
internal sealed class SignatureDetector : IStreamProbe
{
    /// <summary>
    /// Checks whether the stream starts with the "8BIM" signature followed by the "knko" key.
    /// </summary>
    public bool IsValidHeader(SelneNo.StreamContainer container, int offset)
    {
        bool result = false;
        // Two big-endian 32-bit values. A short read leaves the result false.
        byte[] tmpBuffer = new byte[2 * sizeof(uint)];
        if (container.Read(tmpBuffer) == 2 * sizeof(uint))
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(tmpBuffer, 0);
            int key = ByteOrderConverter.ReadInt32BigEndian(tmpBuffer, sizeof(uint));
            result = (943868237 == signature && 1802398575 == key); // "8BIM", "knko"
        }
        return result;
    }

    /// <summary>
    /// Reads the knockout setting that follows the header.
    /// </summary>
    public ResourceBase ReadHeader(SelneNo.StreamContainer container, int offset)
    {
        // Seeks from the start of the container to byte 8, just past the signature and key that
        // IsValidHeader checks.
        container.Seek(sizeof(int) * 2, SelneNo.SeekOrigin.Begin);
        // The four-byte length field is read and discarded, but it must be consumed so the flag
        // bytes are read from the right place.
        ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(container, sizeof(int)), 0);
        // The next four bytes are passed raw to FlagSetting.
        FlagSetting setting = new FlagSetting(PsdIoHelpers.ReadBytes(container, sizeof(int)));
        return setting;
    }
}
