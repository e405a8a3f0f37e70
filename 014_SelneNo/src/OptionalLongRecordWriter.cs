/// <summary>
/// Fills an OptionalValue&lt;long&gt; from the context's active writer rather than writing it out.
/// Write sets it from a 16-bit read, WriteWithHeader sets it from a 32-bit read only when flags
/// equals 1, and WriteWithTag does nothing.
/// </summary>
internal sealed class OptionalLongRecordWriter : IRecordWriter<OptionalValue<long>>
{
    public void WriteWithTag(NestedStreamContext context, OptionalValue<long> value, ushort tag)
    {
    }

    public void Write(NestedStreamContext context, OptionalValue<long> value)
    {
        var item = value;
        item.SetValue(context.GetActiveWriter().ReadUInt16());
    }

    public void WriteWithHeader(NestedStreamContext context, OptionalValue<long> value, byte flags, int size)
    {
        if (flags == 1)
        {
            var item = value;
            item.SetValue(context.GetActiveWriter().ReadUInt32());
        }
    }
}
