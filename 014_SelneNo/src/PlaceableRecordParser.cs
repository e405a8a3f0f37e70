/// <summary>
/// Represents parser for the image resource with identifier 1062.
/// </summary>
[TagAttribute]
internal sealed class PlaceableRecordParser : ChannelInfoBase
{
    /// <summary>
    /// Gets the resource identifier.
    /// </summary>
    public int GetRecordType()
    {
        return 1062;
    }

    /// <summary>
    /// Parses the specified bytes.
    /// </summary>
    /// <param name="bytes">The bytes.</param>
    /// <returns>The parsed resource.</returns>
    public PsdResource ParseRecord(byte[] bytes)
    {
        CmxPlacement imageViewColorEx = new CmxPlacement();
        // Needs 14 bytes: an Int16 at offset 0 and three big-endian floats at offsets 2, 6 and 10.
        // Extra trailing bytes are ignored.
        if (bytes.Length < 14)
        {
            // The exception carries the still-empty resource object.
            throw new PsdContextException(StringDecoder.DecodeString(312872182), imageViewColorEx);
        }

        imageViewColorEx.Style = ByteOrderConverter.ReadInt16BigEndian(bytes, 0);
        imageViewColorEx.XLocation = ByteOrderConverter.ReadSingleBigEndian(bytes, 2);
        imageViewColorEx.YLocation = ByteOrderConverter.ReadSingleBigEndian(bytes, 6);
        imageViewColorEx.Scale = ByteOrderConverter.ReadSingleBigEndian(bytes, 10);
        return imageViewColorEx;
    }
}
