/*
 * Writes and reads a CustomLineCap as a presence flag followed by fill path, stroke path, stroke
 * join, base cap, base inset and width scale. Both paths use the serializer registered for
 * GraphicsPath. Deserialize must consume the fields in exactly the order Serialize writes them.
 */
using System.IO;
using SelneNo;

internal sealed class CustomLineCapSerializer : ISerializer
{
    public void Serialize(object a, BinaryWriter b)
    {
        // A null cap is written as just false, and Deserialize turns false back into null.
        b.Write(a != null);
        if (a == null)
            return;
        CustomLineCap customLineCap = (CustomLineCap)a;
        ISerializer serializer = SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath));
        serializer.Serialize((object)customLineCap.FillPath, b);
        serializer.Serialize((object)customLineCap.StrokePath, b);
        b.Write((int)customLineCap.StrokeJoin);
        b.Write((int)customLineCap.BaseCap);
        b.Write(customLineCap.BaseInset);
        b.Write(customLineCap.WidthScale);
    }

    public object Deserialize(BinaryReader a)
    {
        if (!a.ReadBoolean())
            return (object)null;
        ISerializer serializer = SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath));
        GraphicsPath fillPath = (GraphicsPath)serializer.Deserialize(a);
        GraphicsPath strokePath = (GraphicsPath)serializer.Deserialize(a);
        LineJoin strokeJoin = (LineJoin)a.ReadInt32();
        LineCap baseCap = (LineCap)a.ReadInt32();
        float baseInset = a.ReadSingle();
        float widthScale = a.ReadSingle();
        // StrokeJoin and WidthScale are not constructor arguments, so they are set after
        // construction.
        return (object)new CustomLineCap(fillPath, strokePath, baseCap, baseInset)
        {
            StrokeJoin = strokeJoin,
            WidthScale = widthScale
        };
    }
}
