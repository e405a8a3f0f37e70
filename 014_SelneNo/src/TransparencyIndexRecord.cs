using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Represents the transparency index resource.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class TransparencyIndexRecord : PsdResource
{
    /// <summary>
    /// Transparency index
    /// </summary>
    [JsonProperty]
    private short transparencyIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="TransparencyIndexRecord"/> class.
    /// </summary>
    [JsonConstructor]
    public TransparencyIndexRecord()
    {
        this.SetId(1047);
    }

    /// <summary>
    /// Gets the data size.
    /// </summary>
    public override int GetDataSize()
    {
        // The data is one 16-bit index, 2 bytes long.
        return 2;
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    public override int GetLength()
    {
        // Fixed at 6, which is 4 more than GetDataSize. Both values must change together with
        // WriteContent.
        return 6;
    }

    /// <summary>
    /// Gets the transparency index.
    /// </summary>
    /// <returns>Transparency index.</returns>
    public short GetTransparencyIndex()
    {
        return this.transparencyIndex;
    }

    /// <summary>
    /// Sets the transparency index.
    /// </summary>
    public void SetTransparencyIndex(short value)
    {
        this.transparencyIndex = value;
    }

    /// <summary>
    /// Called when [save].
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected override void WriteContent(StreamContainer stream)
    {
        // Written as 2 big-endian bytes, matching GetDataSize.
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.transparencyIndex));
    }
}
