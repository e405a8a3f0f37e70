using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// The watermark resource.
/// </summary>
[JsonObject(MemberSerialization.OptIn), TagAttribute]
internal sealed class WatermarkRecord2 : PsdResource
{
    private bool isWatermark;

    /// <summary>
    /// Initializes a new instance of the <see cref="WatermarkRecord2"/> class.
    /// </summary>
    [JsonConstructor]
    public WatermarkRecord2()
    {
        // The resource id is fixed at 1040 in the JSON constructor, so deserialized instances
        // carry the same id.
        this.SetId(1040);
    }

    /// <summary>
    /// Gets the data size.
    /// </summary>
    /// <returns>The data size in bytes.</returns>
    public override int GetDataSize()
    {
        // Must stay equal to the number of bytes WriteContent emits, which is exactly one.
        return 1;
    }

    /// <summary>
    /// Gets the minimal version.
    /// </summary>
    /// <returns>The minimal version.</returns>
    public override int GetMinimalVersion()
    {
        return 5;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the image is a watermark.
    /// </summary>
    [JsonProperty]
    public bool IsWatermark
    {
        get
        {
            return this.isWatermark;
        }

        set
        {
            this.isWatermark = value;
        }
    }

    /// <summary>
    /// Writes the resource content.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected override void WriteContent(StreamContainer stream)
    {
        // Writes 1 for true and 0 for false; any change in width must be matched in GetDataSize.
        stream.WriteByte((byte)(this.IsWatermark ? 1 : 0));
    }
}
