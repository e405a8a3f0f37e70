/// <summary>
/// A pair of 16-bit channels.
/// </summary>
internal sealed class ChannelPair16
{
    /// <summary>
    /// The first channel.
    /// </summary>
    private ushort[] firstChannel;

    /// <summary>
    /// The second channel.
    /// </summary>
    private ushort[] secondChannel;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelPair16"/> class.
    /// </summary>
    public ChannelPair16()
    {

    }

    /// <summary>
    /// Gets the first channel.
    /// </summary>
    /// <returns>The first channel.</returns>
    public ushort[] GetFirstChannel()
    {
        // The array itself is returned, not a copy, so callers share it with this pair.
        return this.firstChannel;
    }

    /// <summary>
    /// Sets the first channel.
    /// </summary>
    /// <param name="value">The first channel.</param>
    public void SetFirstChannel(ushort[] value)
    {
        // The reference is stored. The lengths of the two channels are not compared.
        this.firstChannel = value;
    }

    /// <summary>
    /// Gets the second channel.
    /// </summary>
    /// <returns>The second channel.</returns>
    public ushort[] GetSecondChannel()
    {
        return this.secondChannel;
    }

    /// <summary>
    /// Sets the second channel.
    /// </summary>
    /// <param name="value">The second channel.</param>
    public void SetSecondChannel(ushort[] value)
    {
        this.secondChannel = value;
    }
}
