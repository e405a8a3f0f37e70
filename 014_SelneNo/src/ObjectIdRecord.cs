using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ObjectIdRecord : PsdResource
{
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectIdRecord"/> class.
    /// </summary>
    [JsonConstructor]
    public ObjectIdRecord()
    {
        // The resource identifier is fixed here, so JSON deserialization through this constructor
        // also gets it.
        SetId(1044);
    }

    #endregion

    #region Properties

    /// <summary>
    /// The object identifier.
    /// </summary>
    [JsonProperty]
    public int Id { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Returns size of the data.
    /// </summary>
    /// <returns>The size of the data.</returns>
    public override int GetDataSize()
    {
        // Matches the single Int32 written by WriteContent.
        return 4;
    }

    public override int GetRequiredVersion()
    {
        return 5;
    }

    /// <summary>
    /// Writes the data to the stream.
    /// </summary>
    /// <param name="container">The container.</param>
    protected override void WriteContent(StreamContainer container)
    {
        // Id is written big-endian, so Id 1 becomes bytes 00 00 00 01.
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(Id));
    }

    #endregion
}
