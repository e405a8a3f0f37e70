/*
 * Binary round-trip for CustomLineCap values. It writes a presence flag, then the fill and stroke
 * paths through the serializer the registry resolves for GraphicsPath, then the join, base cap,
 * inset and width scale. ReadObject reads them back in exactly that order.
 */
using System.IO;

using SelneNo;

internal sealed class CustomLineCapSerializer : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        // The leading boolean lets ReadObject return null without consuming anything further.
        writer.Write(value != null);

        if (value == null)
            return;

        CustomLineCap cap = (CustomLineCap)value;

        IBinarySerializer pathSerializer = ConverterRegistry.Resolve(typeof(GraphicsPath));

        pathSerializer.WriteObject(cap.FillPath, writer);
        pathSerializer.WriteObject(cap.StrokePath, writer);

        writer.Write((int)cap.StrokeJoin);
        writer.Write((int)cap.BaseCap);
        writer.Write(cap.BaseInset);
        writer.Write(cap.WidthScale);
    }

    public object ReadObject(BinaryReader reader)
    {
        GraphicsPath fillPath, strokePath;
        if (!reader.ReadBoolean())
            return null;

        IBinarySerializer pathSerializer = ConverterRegistry.Resolve(typeof(GraphicsPath));

        fillPath = (GraphicsPath)pathSerializer.ReadObject(reader);
        strokePath = (GraphicsPath)pathSerializer.ReadObject(reader);
        LineJoin strokeJoin = (LineJoin)reader.ReadInt32();
        LineCap baseCap = (LineCap)reader.ReadInt32();
        float baseInset = reader.ReadSingle();
        float widthScale = reader.ReadSingle();

        // Base cap and inset are passed to the constructor, while join and width scale are
        // assigned afterwards as properties.
        CustomLineCap c = new CustomLineCap(fillPath, strokePath, baseCap, baseInset)
        {
            StrokeJoin = strokeJoin,
            WidthScale = widthScale
        };
        return c;
    }
}
