/// <summary>
/// Step that matches a segment of the scanned source.
/// </summary>
internal class SegmentReader : GlyphStep
{
    private TypedBlock block;
    private RecordBase2 record;

    /// <summary>
    /// Initializes a new instance of the <see cref="SegmentReader" /> class.
    /// </summary>
    /// <param name="block">The block.</param>
    /// <param name="record">The record.</param>
    internal SegmentReader(TypedBlock block, RecordBase2 record)
    {
        this.block = block;
        this.record = record;
    }

    /// <summary>
    /// Tries to match the item at the given position and advance past it.
    /// </summary>
    /// <param name="source">The scanned source.</param>
    /// <param name="index">The position.</param>
    /// <returns>true if matched</returns>
    public bool TryAdvance(ScanSource source, ref int index)
    {
        // Only items whose key is in the block header are matched; on failure the index is left
        // unchanged.
        if (!block.GetHeader().Contains(source.GetItem(index).GetKey()))
        {
            return false;
        }

        // A block with zero flags never matches, even when the key is found.
        if (block.GetFlags() == 0)
        {
            return false;
        }

        RuleEvaluator.Evaluate(block.GetPayload(), source.GetItem(index).GetValue(), source);
        // The index moves on by exactly one item, and only after the payload has been evaluated.
        index = index + 1;
        return true;
    }
}
