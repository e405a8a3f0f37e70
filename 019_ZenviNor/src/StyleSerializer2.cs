/// <summary>
/// Stores a LayoutInfo3 as a rectangle, four 32-bit integers and a rectangle list. The first
/// integer tells Read how many bytes the list takes. Write serializes the list into memory first
/// and writes its actual length in that slot, whatever FirstIndex held.
/// </summary>
internal sealed class StyleSerializer2 : RecordSerializer4
{
 public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader reader, DecoderTables3 tables)
 {
  LayoutInfo3 layout = new LayoutInfo3(value);
  layout.SetBounds(RectangleIO.ReadRect(reader));
  layout.SetFirstIndex(reader.ReadInt32());
  layout.SetCount(reader.ReadInt32());
  layout.SetStride(reader.ReadInt32());
  layout.SetOffset(reader.ReadInt32());
  // FirstIndex, read above, is the byte length of the list, and it is passed to ReadRectangles.
  layout.SetParent(RectangleListSerializer.ReadRectangles(reader, layout.GetFirstIndex()));
  value = layout;
  return true;
 }
 public override void Write(ImageWrapper2 value, System.IO.BinaryWriter writer, ResourceHolder7 resources)
 {
  LayoutInfo3 layout = new LayoutInfo3(value);
  LayoutInfo3 source = (LayoutInfo3)value;
  layout.SetBounds(source.GetBounds());
  layout.SetFirstIndex(source.GetFirstIndex());
  layout.SetCount(source.GetCount());
  layout.SetStride(source.GetStride());
  layout.SetOffset(source.GetOffset());
  layout.SetParent(source.GetParent());
  byte[] data;
  using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
  {
   using (System.IO.BinaryWriter rectangleWriter = new System.IO.BinaryWriter(stream))
   {
    RectangleListSerializer.WriteRectangles(rectangleWriter, layout.GetParent());
    rectangleWriter.Flush();
    data = stream.ToArray();
   }
  }
  // The length is set on the new layout, not on source. For example, a list that serializes to 48
  // bytes writes 48 even if source held 0.
  layout.SetFirstIndex(data.Length);
  RectangleIO.WriteRect(writer, layout.GetBounds());
  writer.Write(layout.GetFirstIndex());
  writer.Write(layout.GetCount());
  writer.Write(layout.GetStride());
  writer.Write(layout.GetOffset());
  writer.Write(data, 0, data.Length);
 }
}
