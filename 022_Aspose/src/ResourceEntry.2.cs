/// <summary>
/// Class ResourceEntry.
/// </summary>
internal sealed class ResourceEntry : ChannelTypeBase
{
    /// <summary>
    /// The owner
    /// </summary>
    private ColorIndexTable owner;

    /// <summary>
    /// The index
    /// </summary>
    private ushort index;

    /// <summary>
    /// The descriptor
    /// </summary>
    private ModifierSpec descriptor;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResourceEntry" /> class.
    /// </summary>
    /// <param name="resourceDataOffsetInStream">The resource data offset in stream.</param>
    /// <param name="resourceDataLength">The resource length.</param>
    internal ResourceEntry(long resourceDataOffsetInStream, int resourceDataLength)
    : base(resourceDataOffsetInStream, resourceDataLength)
    {
    }

    /// <summary>
    /// Gets the owner.
    /// </summary>
    public ColorIndexTable GetOwner()
    {
        return this.owner;
    }

    /// <summary>
    /// Gets the descriptor.
    /// </summary>
    /// <value>The descriptor.</value>
    public ModifierSpec GetDescriptor()
    {
        return this.descriptor;
    }

    /// <summary>
    /// Gets the index.
    /// </summary>
    /// <value>The index.</value>
    public ushort GetIndex()
    {
        return this.index;
    }

    /// <summary>
    /// Gets the channel name.
    /// </summary>
    /// <value>The channel name.</value>
    internal override string GetChannelName()
    {
        // The channel name is a fixed string from the string table.
        return StringTable.DecodeString(2109588449);
    }
}
