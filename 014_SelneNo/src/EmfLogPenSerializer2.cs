/*
 * Reads and writes an EMF logical pen as a 32-bit style, then a point width, then a colour. The
 * object initializer reads in that order, and WriteLogPen emits fields in the same order, so the
 * two methods must change together.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using System.IO;

internal sealed class EmfLogPenSerializer2
{
  public static EmfLogPen ReadLogPen(BinaryReader reader) => new EmfLogPen()
  {
    PenStyle = (EmfPenStyle) reader.ReadInt32(),
    Width = PointIO.ReadPoint(reader),
    Argb32ColorRef = RgbColorSerializer.ReadRgb(reader)
  };

  public static void WriteLogPen(BinaryWriter writer, EmfLogPen pen)
  {
    writer.Write((int) pen.PenStyle);
    PointIO.WritePoint(writer, pen.Width);
    RgbColorSerializer.WriteRgb(writer, pen.Argb32ColorRef);
  }
}
