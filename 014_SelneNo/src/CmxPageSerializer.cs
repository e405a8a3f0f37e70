/*
 * Binary serializer for CMX pages. WriteObject writes a presence flag and then, for a non-null
 * page, the layers, bounding box, flags, page number, width and height. ReadObject reads the same
 * fields in the same order and builds a LayeredPage from them. Both methods must keep this field
 * order in step, or every field after the first mismatch is misread.
 */
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;

internal sealed class CmxPageSerializer : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        // The leading boolean lets a null page round-trip. ReadObject returns null when it reads
        // false and reads no further fields.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }
        var page = (CmxPage)value;
        BinaryStreamList<CmxLayer>.CreateFrom(page.Layers, writer, null);
        // The bounding box goes through the serializer registered for RectangleF rather than being
        // written field by field here.
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(page.BoundBox, writer);
        writer.Write(page.Flags);
        writer.Write(page.PageNumber);
        writer.Write(page.Width);
        writer.Write(page.Height);
    }
    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }
        var layers = BinaryStreamList<CmxLayer>.ReadFrom(reader);
        var boundBox = (RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(reader);
        uint flags = reader.ReadUInt32();
        int pageNumber = reader.ReadInt32();
        float width = reader.ReadSingle();
        float height = reader.ReadSingle();
        // Whatever CmxPage subtype was written, reading always produces a LayeredPage built from
        // the stored layers.
        var page = new LayeredPage(layers)
        {
            Flags = flags,
            PageNumber = pageNumber,
            Width = width,
            Height = height,
            BoundBox = boundBox
        };
        return page;
    }
}
