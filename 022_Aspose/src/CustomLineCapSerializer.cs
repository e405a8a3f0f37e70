/*
 * Writes a custom line cap to a binary stream and reads it back. WriteObject emits a presence
 * flag, then the fill and stroke paths through the serializer registered for GraphicsPath, then
 * the join, base cap, base inset and width scale. ReadObject must consume the fields in exactly
 * that order, since the stream carries no field tags.
 */
using System.IO;
using Aspose.PSD;

internal sealed class CustomLineCapSerializer : IBinarySerializer
{
    public void WriteObject(object obj, BinaryWriter writer)
    {
        // The boolean flag comes first so a null cap costs one byte and ReadObject can return null
        // without reading further.
        writer.Write(obj != null);
        if (obj == null)
        {
            return;
        }
        var customLineCap = (CustomLineCap)obj;
        // Both paths go through the same registered GraphicsPath serializer, so the nested path
        // format stays identical between writer and reader.
        var serializer = FormatterRegistry.Resolve(typeof(GraphicsPath));
        serializer.WriteObject(customLineCap.FillPath, writer);
        serializer.WriteObject(customLineCap.StrokePath, writer);
        // Enums are stored as Int32; ReadObject casts them back without checking that the value is
        // a defined member.
        writer.Write((int)customLineCap.StrokeJoin);
        writer.Write((int)customLineCap.BaseCap);
        writer.Write(customLineCap.BaseInset);
        writer.Write(customLineCap.WidthScale);
    }

    public object ReadObject(BinaryReader reader)
    {
        // A false flag means WriteObject was given null, and nothing else follows for this object.
        bool flag = reader.ReadBoolean();
        if (!flag)
        {
            return null;
        }
        var serializer = FormatterRegistry.Resolve(typeof(GraphicsPath));
        // The fill path precedes the stroke path, matching the write order; swapping these two
        // reads would exchange the shapes.
        GraphicsPath fillPath = (GraphicsPath)serializer.ReadObject(reader);
        GraphicsPath strokePath = (GraphicsPath)serializer.ReadObject(reader);
        LineJoin lineJoin = (LineJoin)reader.ReadInt32();
        LineCap lineCap = (LineCap)reader.ReadInt32();
        float baseInset = reader.ReadSingle();
        float widthScale = reader.ReadSingle();
        // The constructor takes only the paths, base cap and inset, so the join and width scale
        // are applied afterwards from the values read above.
        CustomLineCap customLineCap = new CustomLineCap(fillPath, strokePath, lineCap, baseInset);
        customLineCap.StrokeJoin = lineJoin;
        customLineCap.WidthScale = widthScale;
        return customLineCap;
    }
}
