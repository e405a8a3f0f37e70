using GalnoRas.Metadata.Formats.Video;

/// <summary>
/// Represents TELRARA metadata stream information.
/// </summary>
internal sealed class TelraraStreamInfo : StreamTypeBase
{
    /// <summary>
    /// Fixed when the object is constructed.
    /// </summary>
    private readonly TelraraStreamType streamType;
    private byte[] data;

    /// <summary>
    /// Initializes a new instance of the <see cref="TelraraStreamInfo"/> class.
    /// </summary>
    /// <param name="streamType">Metadable stream type.</param>
    public TelraraStreamInfo(TelraraStreamType streamType)
    {
        this.streamType = streamType;
    }

    /// <summary>
    /// Gets the Metadable stream type.
    /// </summary>
    public override TelraraStreamType GetStreamType() => streamType;

    /// <summary>
    /// Returns null until SetData is called. The array is handed out without copying.
    /// </summary>
    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        // Keeps the caller's array itself, so later changes to it show through here.
        data = value;
    }
}
