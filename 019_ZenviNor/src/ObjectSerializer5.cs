/// <summary>
/// Serializes the points of a PointArrayObject as a 32-bit count followed by the points in one of
/// three encodings. The stroke flag is checked first, then the closed flag, and PointFIO is used
/// otherwise. Read and Write test the flags in the same order, so for the same flags the encoding
/// read matches the one written.
/// </summary>
internal sealed class ObjectSerializer5 : HeaderCodec
{
 public override bool Read(ref CadEntityFlags value, System.IO.BinaryReader reader, DecoderTables3 tables)
 {
  PointArrayObject pointArray = new PointArrayObject(value);
  int count = reader.ReadInt32();
  if (pointArray.GetHasStroke())
  {
   pointArray.SetPoints(PointCodec.ReadPoints(count, reader));
  }
  else if (pointArray.GetIsClosed())
  {
   pointArray.SetPoints(PointFStreams.ReadPoints(count, reader));
  }
  else
  {
   pointArray.SetPoints(PointFIO.ReadPointFArray(count, reader));
  }
  value = pointArray;
  return true;
 }
 public override void Write(CadEntityFlags value, System.IO.BinaryWriter writer, ResourceHolder7 resources)
 {
  PointArrayObject pointArray = value as PointArrayObject;
  writer.Write(pointArray.GetPoints().Length);
  if (pointArray.GetHasStroke())
  {
   PointCodec.WritePoints(pointArray.GetPoints(), writer);
   return;
  }
  if (pointArray.GetIsClosed())
  {
   PointFStreams.WritePoints(pointArray.GetPoints(), writer);
   return;
  }
  PointFIO.WritePointFArray(pointArray.GetPoints(), writer);
 }
}
