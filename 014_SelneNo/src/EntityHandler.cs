/*
 * A record writer for transform holders that works only through WriteWithHeader or WriteWithTag;
 * plain Write throws NotSupportedException.
 */
using System;

internal sealed partial class EntityHandler : CmxReaderBase, IRecordWriter<TransformHolder>
{
    public void Write(NestedStreamContext context, TransformHolder holder)
    {
        throw new NotSupportedException();
    }

    public void WriteWithHeader(NestedStreamContext context, TransformHolder holder, byte kind, int count)
    {
        // Kind 1 delegates to bmtj, and kind 2 stores the active writer's matrix in the holder.
        // Other kinds, and the count argument, are ignored.
        switch (kind)
        {
            case 1:
                bmtj(context);
            break;
            case 2:
                holder.SetMatrix(context.GetActiveWriter().bivm());
            break;
        }
    }

    public void WriteWithTag(NestedStreamContext context, TransformHolder holder, ushort tag)
    {
        context.GetBuffer().SetMapping(holder);
    }
}
