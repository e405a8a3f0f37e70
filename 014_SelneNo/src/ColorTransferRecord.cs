using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// The color transfer resource.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ColorTransferRecord : PsdResource
{
    byte[] colorTransferData;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorTransferRecord"/> class.
    /// </summary>
    [JsonConstructor]
    public ColorTransferRecord()
    {
        // Resource id 1016 is set at construction and identifies this block when written.
        SetId(1016);
    }

    /// <summary>
    /// Gets the data size.
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public override int GetDataSize()
    {
        // The declared size is the length of the array that WriteContent writes as is: 112 for a
        // standard block, more for a longer block that was read.
        return this.ColorTransferData.Length;
    }

    /// <summary>
    /// Gets the minimal version.
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public override int GetMinimalVersion()
    {
        return 5;
    }

    /// <summary>
    /// With opt-in serialization only marked members go to JSON, and this array is one of them.
    /// </summary>
    [JsonProperty]
    public byte[] ColorTransferData
    {
        get { return this.colorTransferData; }
        set { this.colorTransferData = value; }
    }

    /// <summary>
    /// Writes the resource content.
    /// </summary>
    /// <param name="stream">The <see cref="StreamContainer"/></param>
    protected override void WriteContent(StreamContainer stream)
    {
        StreamContainer binDataWriter = (stream);
        binDataWriter.Write(this.ColorTransferData);
    }
}
