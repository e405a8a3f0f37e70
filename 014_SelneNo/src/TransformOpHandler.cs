internal sealed partial class TransformOpHandler : CmxRecordReader2, IRecordWriter<object>
{
    public void Write(NestedStreamContext context, object value)
    {
        bdgt(context);
    }

    public void WriteWithHeader(NestedStreamContext context, object value, byte kind, int size)
    {
        // Only kind 1 (bdgt) and kind 2 (the matrix step) do anything; other kinds, the value and
        // the size are ignored.
        switch (kind)
        {
            case 1:
                bdgt(context);
                return;
            case 2:
                ApplyMatrix(context);
                return;
            default:
                return;
        }
    }

    public void WriteWithTag(NestedStreamContext context, object value, ushort tag)
    {
        // empty
    }

    private void ApplyMatrix(NestedStreamContext context)
    {
        // The active writer's bivm result is passed straight to the options' bnas.
        var matrix = context.GetActiveWriter().bivm();
        context.GetOptions().bnas(matrix);
    }
}
