/*
 * Writes a LinearGradientFill to a binary stream and reads it back, handing each typed field to a
 * serializer fetched from ConverterRegistry by its type. Both directions start with a presence
 * flag. They then handle the same fields in the same order: transform, wrap mode, gradient stops,
 * blend factors, blend positions, rectangle, start and end colors, the scaled flag, the angle, and
 * the start and end points. A change to the order in one method must be made in the other.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class BrushSerializer4 : IBinarySerializer
{
  public void WriteObject(object value, BinaryWriter writer)
  {
    // A leading boolean marks whether a fill follows; for null only this false value is written,
    // and ReadObject returns null when it reads it.
    writer.Write(value != null);
    if (value == null)
      return;
    // The serializers are looked up on every call; the float[] one serves both blend arrays, and
    // the ArgbColor and PointF ones each serve two fields.
    IBinarySerializer jkr1 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (TransformMatrix));
    IBinarySerializer jkr2 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (WrapMode));
    IBinarySerializer jkr3 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (GradientStop2[]));
    IBinarySerializer jkr4 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (float[]));
    IBinarySerializer jkr5 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (RectangleF));
    IBinarySerializer jkr6 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (PointF));
    IBinarySerializer jkr7 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (ArgbColor));
    LinearGradientFill fill = (LinearGradientFill) value;
    jkr1.WriteObject(fill.GetTransform(), writer);
    jkr2.WriteObject((object) fill.GetWrapMode(), writer);
    jkr3.WriteObject(fill.GetGradientStops(), writer);
    jkr4.WriteObject(fill.GetBlendFactors(), writer);
    jkr4.WriteObject(fill.GetBlendPositions(), writer);
    jkr5.WriteObject((object) fill.GetRectangle(), writer);
    jkr7.WriteObject(fill.GetStartColor(), writer);
    jkr7.WriteObject(fill.GetEndColor(), writer);
    // The scaled flag and the angle are written straight to the BinaryWriter without a registry
    // serializer; ReadObject reads them back as a bool and a double.
    writer.Write(fill.GetIsScaled());
    writer.Write(fill.GetAngle());
    jkr6.WriteObject((object) fill.GetStartPoint(), writer);
    jkr6.WriteObject((object) fill.GetEndPoint(), writer);
  }

  public object ReadObject(BinaryReader reader)
  {
    if (!reader.ReadBoolean())
      return (object) null;
    IBinarySerializer jkr1 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (TransformMatrix));
    IBinarySerializer jkr2 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (WrapMode));
    IBinarySerializer jkr3 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (GradientStop2[]));
    IBinarySerializer jkr4 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (float[]));
    IBinarySerializer jkr5 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (RectangleF));
    IBinarySerializer jkr6 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (PointF));
    IBinarySerializer jkr7 = (IBinarySerializer) ConverterRegistry.Resolve(typeof (ArgbColor));
    TransformMatrix transform = (TransformMatrix) jkr1.ReadObject(reader);
    WrapMode wrapMode = (WrapMode) jkr2.ReadObject(reader);
    GradientStop2[] stops = (GradientStop2[]) jkr3.ReadObject(reader);
    float[] factors = (float[]) jkr4.ReadObject(reader);
    float[] positions = (float[]) jkr4.ReadObject(reader);
    RectangleF baseRect = (RectangleF) jkr5.ReadObject(reader);
    ArgbColor startColor = (ArgbColor) jkr7.ReadObject(reader);
    ArgbColor endColor = (ArgbColor) jkr7.ReadObject(reader);
    bool isScaled = reader.ReadBoolean();
    double angle = reader.ReadDouble();
    PointF pointF1 = (PointF) jkr6.ReadObject(reader);
    PointF pointF2 = (PointF) jkr6.ReadObject(reader);
    // The fill is built from the two points and two colors, and the other properties are applied
    // afterwards through setters. The setter order differs from the stream order, so only the
    // sequence of reads has to match WriteObject.
    LinearGradientFill fill = new LinearGradientFill(pointF1, pointF2, startColor, endColor);
    fill.SetAngle(angle);
    fill.SetIsScaled(isScaled);
    fill.SetRectangle(baseRect);
    fill.SetGradientStops(stops);
    fill.SetBlendFactors(factors);
    fill.SetBlendPositions(positions);
    fill.SetTransform(transform);
    fill.SetWrapMode(wrapMode);
    return (object) fill;
  }
}
