/// <summary>
/// Paragraph layout that carries a fixed sequence index.
/// </summary>
internal sealed class IndexedLayer : ParagraphLayout
{
    private readonly int mSequenceIndex;

    internal IndexedLayer(LayoutEntity entity, int sequenceIndex) : base(entity)
    {
        // Fixed at construction, and GetSequenceIndex always returns this value.
        mSequenceIndex = sequenceIndex;
    }

    /// <summary>
    /// Returns the sequence index of the layer.
    /// </summary>
    internal override int GetSequenceIndex()
    {
        return mSequenceIndex;
    }
}
