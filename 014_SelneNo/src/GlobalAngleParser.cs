/// <summary>
/// Parses the global angle resource.
/// </summary>
[TagAttribute]
internal sealed class GlobalAngleParser : ChannelInfoBase
{
    /// <summary>
    /// Gets the resource type id.
    /// </summary>
    public int TypeId
    {
        get
        {
            return 1037;
        }
    }

    /// <summary>
    /// Parses the resource data.
    /// </summary>
    /// <param name="data">The resource data.</param>
    /// <returns>The parsed resource.</returns>
    public PsdResource Parse(byte[] data)
    {
        // At least four bytes are needed, and any bytes past the first four are ignored.
        GlobalAngleBlock block = new GlobalAngleBlock();
        if (data.Length < 4)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312871544), block);
        }

        // For example 00 00 00 1E gives 30.
        block.GlobalAngle = ByteOrderConverter.ReadInt32BigEndian(data, 0);
        return block;
    }
}
