/// <summary>
/// A record with two chunks, metadata and options.
/// </summary>
internal sealed class TaggedChunkRecord : AttributeBase
{
    /// <summary>
    /// The primary chunk.
    /// </summary>
    private GlyphMap primaryChunk;

    /// <summary>
    /// The secondary chunk.
    /// </summary>
    private GlyphMap secondaryChunk;

    /// <summary>
    /// The metadata.
    /// </summary>
    private GlyphList metadata;

    /// <summary>
    /// The options.
    /// </summary>
    private ShortTableRecord options;

    /// <summary>
    /// The sequence index.
    /// </summary>
    private int sequenceIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedChunkRecord" /> class.
    /// </summary>
    /// <param name="flags">The flags.</param>
    /// <param name="length">The length.</param>
    internal TaggedChunkRecord(long flags, int length)
        : base(flags, length)
    {
    }

    /// <summary>
    /// Gets the primary chunk.
    /// </summary>
    public GlyphMap PrimaryChunk()
    {
        // Nothing shown ever assigns these fields, so the getters return null, and SequenceIndex
        // returns 0.
        return primaryChunk;
    }

    /// <summary>
    /// Gets the secondary chunk.
    /// </summary>
    public GlyphMap SecondaryChunk()
    {
        return secondaryChunk;
    }

    /// <summary>
    /// Gets the metadata.
    /// </summary>
    public GlyphList Metadata()
    {
        return metadata;
    }

    /// <summary>
    /// Gets the options.
    /// </summary>
    public ShortTableRecord Options()
    {
        return options;
    }

    /// <summary>
    /// Gets the display name of the record.
    /// </summary>
    internal override string DisplayName
    {
        get
        {
            // The display name is fixed for every instance.
            return StringTable.GetString(1522872231);
        }
    }

    /// <summary>
    /// Gets the sequence index.
    /// </summary>
    public int SequenceIndex()
    {
        return sequenceIndex;
    }
}
