/// <summary>
/// Reads and writes a shape header in one field order: style, layer, 32-bit code, width, a 16-bit
/// count, priority and bounds. On read the count goes into height and sizes the child array, which
/// is then filled with new PointSetBounds entries. On write, the child array length, or 0 when the
/// array is null, fills that slot in place of the height.
/// </summary>
internal static class HeaderSerialization
{
 public static void ReadHeader(ShapeRecord3 shape, BinaryStreamReader2 reader)
 {
  shape.SetStyle(reader.ReadInt16());
  shape.SetLayer(reader.ReadInt16());
  shape.SetCode(reader.ReadInt32());
  shape.SetWidth(reader.ReadInt16());
  shape.SetHeight(reader.ReadInt16());
  shape.SetPriority(reader.ReadInt16());
  shape.SetBounds(reader.ReadRectangle());
  shape.SetChildren(new PointSetBounds[(int)shape.GetHeight()]);
  for (int index = 0; index < shape.GetHeight(); index++)
  {
   shape.GetChildren()[index] = new PointSetBounds();
  }
 }
 public static void WriteHeader(ShapeRecord3 shape, BinaryRecordWriter7 writer)
 {
  short count = (short)(shape.GetChildren() != null ? shape.GetChildren().Length : 0);
  writer.WriteInt16(shape.GetStyle());
  writer.WriteInt16(shape.GetLayer());
  writer.WriteInt32(shape.GetCode());
  writer.WriteInt16(shape.GetWidth());
  writer.WriteInt16(count);
  writer.WriteInt16(shape.GetPriority());
  writer.WriteRectangle(shape.GetBounds());
  if (shape.GetChildren() != null)
  {
   for (int index = 0; index < (int)count; index++)
   {
    // This fills any missing children with empty entries after the header has been written.
    if (shape.GetChildren()[index] == null)
    {
     shape.GetChildren()[index] = new PointSetBounds();
    }
   }
  }
 }
}
