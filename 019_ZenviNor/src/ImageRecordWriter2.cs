using System.IO;
using System.Text;

internal sealed class ImageRecordWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        // The layout fields follow the shared header in a fixed order, so readers depend on this
        // sequence.
        WriteHeader(key, writer);
        var layout = (LayoutNode)key;
        writer.Write(layout.Level());
        writer.Write(layout.Index());
        writer.Write(layout.Mask());
        writer.Write((uint)layout.Style());
        writer.Write((uint)layout.Owner());
        writer.Write(layout.Scale());
        writer.Write(layout.Offset());

        // The tag is written only when the style has no ETO_NO_RECT flag, so its presence follows
        // from the style value.
        if ((layout.Style() & TextOutOptions.ETO_NO_RECT) == 0)
        {
            new BrushWriter2().WriteTo(writer, layout.Tag());
        }

        // The label is written as UTF-16 bytes with no length or terminator.
        var bytes = Encoding.Unicode.GetBytes(layout.Label());
        writer.Write(bytes);
        return true;
    }
}
