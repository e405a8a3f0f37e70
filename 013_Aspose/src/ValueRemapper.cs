/// <summary>
/// Wraps an IIndexWriter. WriteIndices rewrites the index array in place and then forwards it to
/// the inner writer. Transform forwards to the inner writer only when it also implements
/// ILongTransform.
/// </summary>
internal class ValueRemapper : IIndexWriter, ILongTransform
{
    protected readonly int replacementValue;
    protected readonly IIndexWriter inner;
    protected readonly int sourceValue;

    internal ValueRemapper(int sourceValue, int replacementValue, IIndexWriter inner)
    {
        this.sourceValue = sourceValue;
        this.replacementValue = replacementValue;
        this.inner = inner;
    }

    public void WriteIndices(BlockRegion region, int[] indices, ColorBuffer source, ColorBuffer target)
    {
        // When both values are 0, the replacement would change nothing, so the loop is skipped.
        if (this.sourceValue != 0 || this.replacementValue != 0)
        {
            for (int index = 0; index < indices.Length; ++index)
            {
                int num = indices[index];
                // Zero entries are always replaced as well. With sourceValue 5 and
                // replacementValue 9, [0, 5, 7] becomes [9, 9, 7] in the caller's own array.
                if (num == this.sourceValue || num == 0)
                    indices[index] = this.replacementValue;
            }
        }
        this.inner.WriteIndices(region, indices, source, target);
    }

    public long Transform(long value)
    {
        // The result stays 0 when the inner writer is not an ILongTransform.
        long num = 0;
        ILongTransform transform = this.inner as ILongTransform;
        if (transform != null)
            num += transform.Transform(value);
        return num;
    }
}
