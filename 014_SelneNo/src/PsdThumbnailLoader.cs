using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Reads the invert adjustment block with the key 'nvrt'.
/// </summary>
[Tag]
internal sealed class PsdThumbnailLoader : IStreamProbe
{
    /// <summary>
    /// Determines whether the specified signature contains keyword.
    /// </summary>
    /// <param name="signature">The signature.</param>
    /// <param name="version">The version.</param>
    public bool IsValidHeader(StreamContainer signature, int version)
    {
        bool result = false;
        byte[] buffer = new byte[8];
        // The first 8 bytes must match both big-endian constants. A short read returns false.
        if (signature.Read(buffer) == 8)
        {
            int signatureValue = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
            int keyword = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
            result = signatureValue == 943868237 && keyword == 1853256308;
        }

        return result;
    }

    /// <summary>
    /// Loads the additional information block from the specified signature.
    /// </summary>
    /// <param name="signature">The signature.</param>
    /// <param name="version">The version.</param>
    public ResourceBase ReadHeader(StreamContainer signature, int version)
    {
        // The 4-byte big-endian length sits at offset 8, and the body follows it.
        signature.Seek(8, SeekOrigin.Begin);
        var lengthBytes = PsdIoHelpers.ReadBytes(signature, 4);
        var length = ByteOrderConverter.ReadInt32BigEndian(lengthBytes, 0);
        // Negative lengths or lengths past the stream end are rejected before reading.
        if (length < 0 || length > signature.Stream.Length - signature.Position)
        {
            throw new PsdImageException("The block length is out of range.");
        }

        var bytes = PsdIoHelpers.ReadBytes(signature, length);
        // The body is kept raw and not parsed, and the stream is left at the end of the block.
        return new ZeroLengthBlock(bytes);
    }
}
