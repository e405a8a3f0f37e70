/// <summary>
/// Decodes the image resource with identifier 1009 that holds a border width and its unit.
/// </summary>
[Tag]
internal sealed class UnitDecoder : ChannelInfoBase
{
    /// <summary>
    /// Gets the resource identifier.
    /// </summary>
    /// <value>The resource identifier.</value>
    [System.Runtime.CompilerServices.SpecialName]
    public int TypeCode()
    {
        return 1009;
    }

    /// <summary>
    /// Creates the instance from the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    public PsdResource DecodeUnit(byte[] data)
    {
        // Needs at least 6 bytes: a 4-byte width, then a 2-byte unit at offset 4. The unsigned
        // read is widened to long so values of 2^31 and above stay positive.
        var width = new FixedPoint((long)ByteOrderConverter.ReadUInt32BigEndian(data, 0));
        var unit = (LineUnit)ByteOrderConverter.ReadUInt16BigEndian(data, 4);
        var stroke = new FixedWidthStroke();
        stroke.SetWidth(width.ToDouble());
        // The unit is cast without a range check, so unknown codes pass through.
        stroke.Unit = unit;
        return stroke;
    }
}
