/// <summary>
/// Channel data class.
/// </summary>
internal sealed class ChannelData
{
    /// <summary>
    /// Channels.
    /// </summary>
    private SignedTriple[] _channels;

    /// <summary>
    /// Precision.
    /// </summary>
    private short _precision;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelData"/> class.
    /// </summary>
    public ChannelData()
    {
    }

    /// <summary>
    /// Get channels.
    /// </summary>
    public SignedTriple[] GetChannels()
    {
        return _channels;
    }

    /// <summary>
    /// Set channels.
    /// </summary>
    public void SetChannels(SignedTriple[] value)
    {
        _channels = value;
    }

    /// <summary>
    /// Gets precision.
    /// </summary>
    public short GetPrecision()
    {
        return _precision;
    }

    /// <summary>
    /// Sets precision.
    /// </summary>
    /// <param name="value">Precision.</param>
    public void SetPrecision(short value)
    {
        _precision = value;
    }
}
