/*
 * Writes a pen to a binary stream as a presence flag followed by its fields in a fixed order, and
 * reads them back in that same order to rebuild a PenSettings. Enums travel as Int32, numeric
 * fields through the writer's typed overloads, the path through the typed value serializer, and
 * both float arrays through the converter registered for float[]. Read and Write must list the
 * fields identically, because any change in order or count in one breaks the other.
 */
using System.IO;

/// <summary>
/// Serializer of <see cref="PenSettings"/>.
/// </summary>
internal sealed class PenSerializer : IBinarySerializer
{
    public void Write(object value, BinaryWriter writer)
    {
        PenSettings pen;
        // A null pen writes only false, and Read then returns null without reading further.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        var floatArraySerializer = SerializerRegistry3.GetConverter(typeof(float[]));

        pen = (PenSettings)value;
        writer.Write((int)pen.GetBrush());
        writer.Write(pen.GetWidth());
        writer.Write(pen.GetScale());
        writer.Write((int)pen.GetStartCap());
        writer.Write((int)pen.GetEndCap());
        writer.Write((int)pen.GetCustomEndCap());
        var path = pen.GetPath();
        // The path is written as a Brush3 so that Read can rebuild it with the same declared type.
        TypedValueSerializer.WriteValue(path, typeof(Brush3), writer);
        writer.Write(pen.GetMiterLimit());
        writer.Write(pen.GetAlignment());
        writer.Write((int)pen.GetDashStyle());
        floatArraySerializer.Write(pen.GetDashPattern(), writer);
        floatArraySerializer.Write(pen.GetCompoundArray(), writer);
        writer.Write((int)pen.GetPen());
    }

    public object Read(BinaryReader reader)
    {
        bool isNull;
        PenSettings pen;
        isNull = !reader.ReadBoolean();
        if (isNull)
        {
            return null;
        }

        var floatArraySerializer = SerializerRegistry3.GetConverter(typeof(float[]));
        AnchorPosition brush = (AnchorPosition)reader.ReadInt32();
        float width = reader.ReadSingle();
        float scale = reader.ReadSingle();
        LineCap3 startCap = (LineCap3)reader.ReadInt32();
        LineCap3 endCap = (LineCap3)reader.ReadInt32();
        LineJoinStyle customEndCap = (LineJoinStyle)reader.ReadInt32();
        Brush3 path = (Brush3)TypedValueSerializer.ReadValue(typeof(Brush3), reader);
        float miterLimit = reader.ReadSingle();
        float alignment = reader.ReadSingle();
        LineDashStyle dashStyle = (LineDashStyle)reader.ReadInt32();
        float[] dashPattern = (float[])floatArraySerializer.Read(reader);
        float[] compoundArray = (float[])floatArraySerializer.Read(reader);
        ArcStyle penStyle = (ArcStyle)reader.ReadInt32();
        // The pen is built from the path and width, and every other field read from the stream is
        // then set through its setter.
        pen = new PenSettings(path, width);
        pen.SetBrush(brush);
        pen.SetScale(scale);
        pen.SetStartCap(startCap);
        pen.SetEndCap(endCap);
        pen.SetCustomEndCap(customEndCap);
        pen.SetMiterLimit(miterLimit);
        pen.SetAlignment(alignment);
        pen.SetDashPattern(dashPattern);
        pen.SetDashStyle(dashStyle);
        pen.SetCompoundArray(compoundArray);
        pen.SetPen(penStyle);
        return pen;
    }
}
