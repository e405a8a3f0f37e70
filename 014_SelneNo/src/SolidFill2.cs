using SelneNo;

/// <summary>
/// Represents a solid fill with an opacity value, serializable to JSON.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class SolidFill2 : ResourceBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SolidFill2"/> class.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    public SolidFill2()
    {
        // A fill built without raw data starts at 255, the largest byte value, so it is at full
        // opacity.
        FillOpacity = 255;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SolidFill2"/> class with specified raw data.
    /// </summary>
    /// <param name="rawData">The raw data used to construct the fill.</param>
    public SolidFill2(byte[] rawData)
    {
        // Raw data must be exactly four bytes, the same size WriteBody emits. Any other length,
        // including empty, throws.
        if (rawData.Length != 4)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312979872));
        }
        // Only the first byte carries the opacity. The other three bytes are ignored.
        FillOpacity = rawData[0];
    }

    /// <summary>
    /// Gets or sets the fill opacity.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public byte FillOpacity { get; set; }

    /// <summary>
    /// Gets the first code.
    /// </summary>
    /// <returns><see cref="int"/></returns>
    public override int GetFirstCode()
    {
        return 943868237;
    }

    /// <summary>
    /// Gets the second code.
    /// </summary>
    /// <returns><see cref="int"/></returns>
    public override int GetSecondCode()
    {
        return 1766813793;
    }

    /// <summary>
    /// Gets the third code.
    /// </summary>
    /// <returns><see cref="int"/></returns>
    public override int GetThirdCode()
    {
        return 4;
    }

    /// <summary>
    /// Gets the fourth code.
    /// </summary>
    /// <returns><see cref="int"/></returns>
    public override int GetFourthCode()
    {
        return 0;
    }

    /// <summary>
    /// Writes to a stream container.
    /// </summary>
    /// <param name="container">The stream container.</param>
    /// <param name="startPosition">The start position.</param>
    public override void WriteBody(StreamContainer container, int startPosition)
    {
        WriteDefaultHeader(container);
        // The body is always four bytes: the opacity, then three zero bytes. This matches the
        // layout the raw-data constructor accepts.
        var data = new byte[4];
        data[0] = FillOpacity;
        container.Write(data);
    }
}
