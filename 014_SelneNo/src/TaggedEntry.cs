/// <summary>
/// A reader exception entry that carries a tag.
/// </summary>
internal sealed class TaggedEntry : ReaderException
{
    /// <summary>
    /// The tag.
    /// </summary>
    public int Tag;

    /// <summary>
    /// Initializes a new instance of the <see cref="TaggedEntry"/> class.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="store">The attribute store.</param>
    public TaggedEntry(int tag, IAttributeStore store)
        : base((ICounterState)store)
    {
        // The constructor casts store to ICounterState; a store that does not implement it throws
        // InvalidCastException.
        this.Tag = tag;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
    public override string ToString()
    {
        // The tag uses int.ToString(), so its formatting follows the current culture.
        return string.Concat(new string[]
        {
            StringDecoder.DecodeString(312692346),
            this.ResolveValue().ToString(),
            StringDecoder.DecodeString(312692378),
            this.Tag.ToString(),
            StringDecoder.DecodeString(312689988)
        });
    }
}
