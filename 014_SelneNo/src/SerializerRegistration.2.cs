/*
 * Registers how rendering value types and node types are written and read through
 * SerializerRegistry2. Transform2D and ArgbColor get inline writer and reader delegates, each
 * starting with a presence flag so null can round-trip. Brushes, pens, fonts, links and attribute
 * lists get dedicated serializer objects, and a single GarmenixNodeSerializer2 instance is
 * registered for every Garmenix node type.
 */
using Aspose.Rendering;

internal static class SerializerRegistration
{
  public static void RegisterSerializers()
  {
    SerializerRegistry2.RegisterDelegates<Transform2D>((SerializerRegistry2.ValueWriter) ((value, writer) =>
    {
      // The layout is a non-null flag, then an identity flag, then six floats only when the
      // transform is not identity.
      writer.Write(value != null);
      if (value == null)
        return;
      Transform2D transform = (Transform2D) value;
      bool isIdentity = transform.IsIdentity();
      writer.Write(isIdentity);
      // The reader below reads these six floats in the same order, so changing the order on one
      // side breaks the other.
      if (!isIdentity)
      {
        writer.Write(transform.ScaleX);
        writer.Write(transform.ShearY);
        writer.Write(transform.ShearX);
        writer.Write(transform.ScaleY);
        writer.Write(transform.OffsetX);
        writer.Write(transform.OffsetY);
      }
    }), (SerializerRegistry2.ValueReader) (reader =>
    {
      if (!reader.ReadBoolean())
        return (object) null;
      // An identity transform is rebuilt with the parameterless constructor, without reading any
      // floats.
      if (reader.ReadBoolean())
        return (object) new Transform2D();
      float scaleX = reader.ReadSingle();
      float shearY = reader.ReadSingle();
      float shearX = reader.ReadSingle();
      float scaleY = reader.ReadSingle();
      float offsetX = reader.ReadSingle();
      float offsetY = reader.ReadSingle();
      // The floats go to the constructor in the order they were written.
      return (object) new Transform2D(scaleX, shearY, shearX, scaleY, offsetX, offsetY);
    }));
    SerializerRegistry2.RegisterDelegates<ArgbColor>((SerializerRegistry2.ValueWriter) ((value, writer) =>
    {
      writer.Write(value != null);
      if (value == null)
        return;
      ArgbColor color = (ArgbColor) value;
      // A color takes a single 32-bit ARGB integer after the null flag, and the reader rebuilds it
      // with ArgbColor(int).
      writer.Write(color.ToArgb());
    }), (SerializerRegistry2.ValueReader) (reader =>
    {
      if (!reader.ReadBoolean())
        return (object) null;
      return (object) new ArgbColor(reader.ReadInt32());
    }));
    SerializerRegistry2.RegisterSerializer<ColorStop>(new WeightedItemSerializer());
    SerializerRegistry2.RegisterSerializer<PenStyle2>(new han());
    SerializerRegistry2.RegisterSerializer<SolidBrushHolder>(new OptionalRefSerializer());
    SerializerRegistry2.RegisterSerializer<HatchBrush2>(new HatchBrushSerializer2());
    SerializerRegistry2.RegisterSerializer<LinearGradientBrush2>(new BrushSerializer());
    SerializerRegistry2.RegisterSerializer<PathGradientBrush2>(new fsr());
    SerializerRegistry2.RegisterSerializer<ImageTextureBrush>(new TextureBrushSerializer2());
    SerializerRegistry2.RegisterSerializer<TextFont>(new cvk());
    // One instance is shared across all the node types registered below.
    GarmenixNodeSerializer2 nodeSerializer = new GarmenixNodeSerializer2();
    SerializerRegistry2.RegisterSerializer<GarmenixPage>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixCanvas>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixGroup>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixPath>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixPathFigure>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<BezierNode>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixBookmark>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixGlyphs>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<RasterImageNode>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixOutlineItem>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixPolyLineSegment>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixButton>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixCheckBox>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixComboBox>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixRadioButton>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<GarmenixTextField>(nodeSerializer);
    SerializerRegistry2.RegisterSerializer<AttributeList>(new StringMapSerializer());
    SerializerRegistry2.RegisterSerializer<PageLink>(new JumpInfoSerializer());
  }
}
