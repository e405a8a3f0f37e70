internal sealed partial class IndexRange {
    private TextHolder holder;
    private int start;
    private int length;
    /// <summary>
    /// Each value goes through its setter rather than the field, holder first, then start, then
    /// length.
    /// </summary>
    public IndexRange(TextHolder holder, int start, int length) {
        SetHolder(holder);
        SetStart(start);
        SetLength(length);
    }
}
