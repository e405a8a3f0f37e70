/*
 * Binary ISerializer for Pen. It writes a presence flag and then the pen's scalar properties as
 * ints and floats. Caps, transform and float arrays go to serializers taken from
 * SerializerRegistry2, and the brush goes to TypedObjectSerializer. Deserialize must read exactly
 * the same sequence, so a field added on one side has to be added at the same position on the
 * other.
 */
using System.IO;
using SelneNo;

internal sealed class PenSerializer : ISerializer
{
    public PenSerializer()
    {
    }

    public void Serialize(object value, BinaryWriter dataWriter)
    {
        // A leading true means a pen follows; false alone stands for null.
        dataWriter.Write(value != null);
        if (value == null)
        {
            return;
        }

        Pen pen = (Pen)value;
        dataWriter.Write(pen.Width);
        dataWriter.Write((int)pen.StartCap);
        dataWriter.Write((int)pen.EndCap);
        dataWriter.Write((int)pen.DashCap);
        dataWriter.Write((int)pen.LineJoin);
        // One CustomLineCap serializer writes both caps, start cap first, and Deserialize reads
        // them in that order.
        var reader = SerializerRegistry2.ResolveSerializer(typeof(CustomLineCap));
        reader.Serialize(pen.CustomStartCap, dataWriter);
        reader.Serialize(pen.CustomEndCap, dataWriter);
        dataWriter.Write(pen.MiterLimit);
        dataWriter.Write((int)pen.Alignment);
        SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Serialize(pen.Transform, dataWriter);
        dataWriter.Write((int)pen.PenType);
        TypedObjectSerializer.Serialize(pen.Brush, typeof(Brush), dataWriter);
        dataWriter.Write((int)pen.DashStyle);
        dataWriter.Write(pen.DashOffset);
        // DashPattern is written before CompoundArray, matching the read order.
        var floatArrayReader = SerializerRegistry2.ResolveSerializer(typeof(float[]));
        floatArrayReader.Serialize(pen.DashPattern, dataWriter);
        floatArrayReader.Serialize(pen.CompoundArray, dataWriter);
    }

    public object Deserialize(BinaryReader reader)
    {
        // A false flag means Serialize was given null, so null is returned.
        bool @null = reader.ReadBoolean();
        if (!@null)
        {
            return null;
        }

        float width = reader.ReadSingle();
        LineCap startCap = (LineCap)reader.ReadInt32();
        LineCap endCap = (LineCap)reader.ReadInt32();
        DashCap dashCap = (DashCap)reader.ReadInt32();
        LineJoin lineJoin = (LineJoin)reader.ReadInt32();
        var reader1 = SerializerRegistry2.ResolveSerializer(typeof(CustomLineCap));
        var customStartCap = (CustomLineCap)reader1.Deserialize(reader);
        var customEndCap = (CustomLineCap)reader1.Deserialize(reader);
        float miterLimit = reader.ReadSingle();
        PenAlignment penAlignment = (PenAlignment)reader.ReadInt32();
        var tf = (Matrix)SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Deserialize(reader);
        // The PenType value written by Serialize is read and discarded.
        reader.ReadInt32();
        var brush = (Brush)TypedObjectSerializer.Deserialize(typeof(Brush), reader);
        DashStyle dashStyle = (DashStyle)reader.ReadInt32();
        float dashOffset = reader.ReadSingle();
        var reader2 = SerializerRegistry2.ResolveSerializer(typeof(float[]));
        float[] dashPattern = (float[])reader2.Deserialize(reader);
        float[] compoundArray = (float[])reader2.Deserialize(reader);

        // The brush and width go to the constructor; the remaining properties are then set by the
        // initializer.
        var pen = new Pen(brush, width)
        {
            StartCap = startCap,
            EndCap = endCap,
            DashCap = dashCap,
            LineJoin = lineJoin,
            CustomStartCap = customStartCap,
            CustomEndCap = customEndCap,
            MiterLimit = miterLimit,
            Alignment = penAlignment,
            DashStyle = dashStyle,
            DashOffset = dashOffset,
            CompoundArray = compoundArray
        };

        // The transform and the dash pattern are assigned only when non-null; otherwise the new
        // pen keeps its own values.
        if (tf != null)
        {
            pen.Transform = tf;
        }

        if (dashPattern != null)
        {
            pen.DashPattern = dashPattern;
        }

        return pen;
    }
}
