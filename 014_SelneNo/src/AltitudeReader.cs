using SelneNo.FileFormats.Tiff.Enums;

[TagAttribute]
internal sealed class AltitudeReader : ChannelInfoBase
{
    /// <summary>
    /// Gets the tag id.
    /// </summary>
    /// <value>The tag id.</value>
    [System.Runtime.CompilerServices.SpecialName]
    public int GetTypeId()
    {
        return 1049;
    }

    /// <summary>
    /// Converts data array to exif tag value.
    /// </summary>
    /// <param name="data">Tag data.</param>
    /// <returns>Tag value.</returns>
    public PsdResource ParseAltitude(byte[] data)
    {
        AltitudeRecord b = new AltitudeRecord();
        // The altitude needs four bytes. Shorter data throws with the partly built record
        // attached, and bytes past the fourth are ignored.
        if (data.Length < 4)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312871502), b);
        }

        // Read big-endian: bytes 00 00 01 F4 give 500.
        b.Altitude = ByteOrderConverter.ReadInt32BigEndian(data, 0);
        return b;
    }
};
