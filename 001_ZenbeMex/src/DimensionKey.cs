/// <summary>
/// Value key made of two int columns and two long offsets, compared on all four fields. Each
/// constructor fills one pair and leaves the other at zero, so an int key and a long key with the
/// same numbers are not equal. The hash XORs the four field hashes, so keys with swapped start and
/// end values hash alike.
/// </summary>
internal sealed class DimensionKey
{
    private int paragraphAttachments;
    private int bookAttachments;
    private long paragraphFloatAttachments;
    private long bookFloatAttachments;

    public DimensionKey(int paragraphAttachments, int bookAttachments)
    {
        this.paragraphAttachments = paragraphAttachments;
        this.bookAttachments = bookAttachments;
    }

    public DimensionKey(long paragraphFloatAttachments, long bookFloatAttachments)
    {
        this.paragraphFloatAttachments = paragraphFloatAttachments;
        this.bookFloatAttachments = bookFloatAttachments;
    }

    /// <summary>
    /// The End getters read the book fields, and the Start getters read the paragraph fields.
    /// </summary>
    public int GetEndColumn()
    {
        return this.bookAttachments;
    }

    public int GetStartColumn()
    {
        return this.paragraphAttachments;
    }

    public long GetEndOffset()
    {
        return this.bookFloatAttachments;
    }

    public long GetStartOffset()
    {
        return this.paragraphFloatAttachments;
    }

    public override bool Equals(object obj)
    {
        // Any object that is not a DimensionKey, including null, compares unequal.
        DimensionKey p = (obj as DimensionKey);

        return p != null &&
            p.bookAttachments == this.bookAttachments && p.paragraphAttachments == this.paragraphAttachments &&
            p.bookFloatAttachments == this.bookFloatAttachments && p.paragraphFloatAttachments == this.paragraphFloatAttachments;
    }

    public override int GetHashCode()
    {
        return this.bookAttachments.GetHashCode() ^ this.paragraphAttachments.GetHashCode() ^ this.bookFloatAttachments.GetHashCode() ^ this.paragraphFloatAttachments.GetHashCode();
    }
}
