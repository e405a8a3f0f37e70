/// <summary>
/// Accepts int blocks, widens them to long with IntToLongConverter and hands them to ProcessLongs,
/// which copies them into this buffer through CopyBlock. Both stages are virtual, so a subclass can
/// step in before or after the widening.
/// </summary>
internal class IntToLongProcessor : ArrayDataBuffer<long[]>, IArrayFilter, CopyStepBase
{
    public IntToLongProcessor(IntRect rect, PackedPoint origin = default) : base(rect, origin)
    {
    }

    public virtual void ProcessInts(IntRect rect, int[] values, PackedPoint source, PackedPoint destination)
    {
        long[] converted = IntToLongConverter.d(values);
        this.ProcessLongs(rect, converted, source, destination);
    }

    public virtual void ProcessLongs(IntRect rect, long[] values, PackedPoint source, PackedPoint destination) => this.CopyBlock(rect, values, source, destination);
}
