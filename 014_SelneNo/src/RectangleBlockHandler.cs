/*
 * Moves a RectangleF between a nested stream context and an OptionalValue. Write and
 * WriteWithHeader skip 4 bytes and fill the value through GetActiveWriter, and WriteWithTag writes
 * the held value through GetOptions.
 */
using System.IO;
using SelneNo;

internal sealed class RectangleBlockHandler : IRecordWriter<OptionalValue<RectangleF>>
{
    public void Write(NestedStreamContext context, OptionalValue<RectangleF> value)
    {
        context.GetActiveStream().Seek(4L, SeekOrigin.Current);
        value.SetValue(context.GetActiveWriter().ReadRectangleF());
    }

    public void WriteWithHeader(NestedStreamContext context, OptionalValue<RectangleF> value, byte header, int size)
    {
        // Only a header value of 1 reads a rectangle; any other header leaves the value unchanged.
        if (header == 1)
        {
            context.GetActiveStream().Seek(4L, SeekOrigin.Current);
            value.SetValue(context.GetActiveWriter().ReadRectangleF());
        }
    }

    public void WriteWithTag(NestedStreamContext context, OptionalValue<RectangleF> value, ushort tag)
    {
        context.GetOptions().WriteRectangleF(value.GetValue());
    }
}
