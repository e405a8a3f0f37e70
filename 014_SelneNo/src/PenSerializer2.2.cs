/*
 * Writes and reads PenStyle2 objects in a single fixed field order. The stream holds a presence
 * flag, enum fields as 32-bit ints, and floats. The brush goes through TypedObjectSerializer,
 * while the dash pattern and compound array go through the serializer registered for float[].
 * Serialize and Deserialize must keep the same order, because nothing in the stream marks where
 * one field ends.
 */
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class PenSerializer2 : ISerializer
{
  public PenSerializer2()
  {
  }

  public void Serialize(object value, BinaryWriter writer)
  {
    // A leading bool records whether the pen is null; when it is false, Deserialize returns null
    // and reads nothing more.
    writer.Write(value != null);
    if (value == null)
      return;
    ISerializer arraySerializer =
      SerializerRegistry2.ResolveSerializer(typeof(float[]));
    PenStyle2 pen = (PenStyle2) value;
    writer.Write((int) pen.GetAlignment());
    writer.Write(pen.GetWidth());
    writer.Write(pen.GetScale());
    writer.Write((int) pen.GetStartCap());
    writer.Write((int) pen.GetEndCap());
    writer.Write((int) pen.GetLineJoin());
    TypedObjectSerializer.Serialize(pen.GetBrush(), typeof(BrushBase), writer);
    writer.Write(pen.GetMiterLimit());
    writer.Write(pen.GetDashOffset());
    writer.Write((int) pen.GetDashStyle());
    // Both arrays use the float[] serializer from the registry, so that serializer decides how a
    // null array is written.
    arraySerializer.Serialize(pen.GetDashPattern(), writer);
    arraySerializer.Serialize(pen.GetCompoundArray(), writer);
    writer.Write((int) pen.GetDashCap());
  }

  public object Deserialize(BinaryReader reader)
  {
    if (!reader.ReadBoolean())
      return null;
    ISerializer arraySerializer =
      SerializerRegistry2.ResolveSerializer(typeof(float[]));
    Aspose.Drawing.DrPenAlignment alignment = (Aspose.Drawing.DrPenAlignment) reader.ReadInt32();
    float width = reader.ReadSingle();
    float scale = reader.ReadSingle();
    LineCap startCap = (LineCap) reader.ReadInt32();
    LineCap endCap = (LineCap) reader.ReadInt32();
    LineJoin lineJoin = (LineJoin) reader.ReadInt32();
    BrushBase brush = (BrushBase) TypedObjectSerializer.Deserialize(typeof(BrushBase), reader);
    float miterLimit = reader.ReadSingle();
    float dashOffset = reader.ReadSingle();
    DashStyle dashStyle = (DashStyle) reader.ReadInt32();
    float[] dashPattern = (float[]) arraySerializer.Deserialize(reader);
    float[] compoundArray = (float[]) arraySerializer.Deserialize(reader);
    DashCap dashCap = (DashCap) reader.ReadInt32();
    // The brush and width go through the constructor, and every other property is applied
    // afterwards with a setter.
    PenStyle2 pen = new PenStyle2(brush, width);
    pen.SetAlignment(alignment);
    pen.SetScale(scale);
    pen.SetStartCap(startCap);
    pen.SetEndCap(endCap);
    pen.SetLineJoin(lineJoin);
    pen.SetMiterLimit(miterLimit);
    pen.SetDashOffset(dashOffset);
    pen.SetDashPattern(dashPattern);
    pen.SetDashStyle(dashStyle);
    pen.SetCompoundArray(compoundArray);
    pen.SetDashCap(dashCap);
    return pen;
  }
}
