/*
 * Converts EMF+ custom line-cap arrow data to and from a fixed binary layout. The layout is three
 * floats, then a fill flag and three enum values as 32-bit integers, then two more floats, then
 * two points through PointFSerializer. The reader and the writer use the same field order, so a
 * change to one must be made in the other.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusCustomLineCapArrowIO
{
  public static EmfPlusCustomLineCapArrowData ReadCustomLineCapArrow(BinaryReader reader)
  {
    EmfPlusCustomLineCapArrowData arrowData = new EmfPlusCustomLineCapArrowData();
    arrowData.Width = reader.ReadSingle();
    arrowData.Height = reader.ReadSingle();
    arrowData.MiddleInset = reader.ReadSingle();
    // Any positive integer reads as filled, and zero or a negative value reads as not filled; the
    // writer emits only 1 or 0.
    arrowData.FillState = reader.ReadInt32() > 0;
    arrowData.LineStartCap = (EmfPlusLineCapType) reader.ReadInt32();
    arrowData.LineEndCap = (EmfPlusLineCapType) reader.ReadInt32();
    arrowData.LineJoin = (EmfPlusLineJoinType) reader.ReadInt32();
    arrowData.LineMiterLimit = reader.ReadSingle();
    arrowData.WidthScale = reader.ReadSingle();
    arrowData.FillHotSpot = PointFSerializer.ReadPointF(reader);
    arrowData.LineHotSpot = PointFSerializer.ReadPointF(reader);
    return arrowData;
  }

  public static void WriteCustomLineCapArrow(EmfPlusCustomLineCapArrowData arrowData, BinaryWriter writer)
  {
    // The casts select the four-byte float overloads, which match the ReadSingle calls in the
    // reader.
    writer.Write((float) arrowData.Width);
    writer.Write((float) arrowData.Height);
    writer.Write((float) arrowData.MiddleInset);
    writer.Write(arrowData.FillState ? 1 : 0);
    writer.Write((int) arrowData.LineStartCap);
    writer.Write((int) arrowData.LineEndCap);
    writer.Write((int) arrowData.LineJoin);
    writer.Write((float) arrowData.LineMiterLimit);
    writer.Write((float) arrowData.WidthScale);
    PointFSerializer.WritePointF(arrowData.FillHotSpot, writer);
    PointFSerializer.WritePointF(arrowData.LineHotSpot, writer);
  }
}
