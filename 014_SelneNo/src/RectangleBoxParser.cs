using System.IO;
using SelneNo;

internal sealed class RectangleBoxParser : IRecordWriter<OptionalValue<RectangleF>>
{
    public void Write(NestedStreamContext reader, OptionalValue<RectangleF> value)
    {
        // After the rectangle, 10 further bytes are skipped relative to the current position.
        value.SetValue(reader.GetActiveWriter().bivj());
        reader.GetActiveStream().Seek(10, SeekOrigin.Current);
    }

    public void WriteWithHeader(NestedStreamContext reader, OptionalValue<RectangleF> value, byte type, int strLen)
    {
        // Only type 1 carries a rectangle. Any other type leaves the value and the stream position
        // untouched.
        if (type == 1)
        {
            value.SetValue(reader.GetActiveWriter().bivj());
            reader.GetActiveStream().Seek(10, SeekOrigin.Current);
        }
    }

    public void WriteWithTag(NestedStreamContext reader, OptionalValue<RectangleF> region, ushort textType)
    {
        reader.GetOptions().BeginGroup((RectangleF)region);
    }
}
