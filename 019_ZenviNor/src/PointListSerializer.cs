/// <summary>
/// Read wraps the value in a PointList and passes ZgeIO.ReadZge's result to dttn. Write passes
/// dttm's result to ZgeIO.WriteZge, so both sides use ZgeIO's layout.
/// </summary>
internal sealed class PointListSerializer : RecordSerializer4
{
 public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader reader, DecoderTables3 tables)
 {
  PointList list = new PointList(value);
  list.dttn(ZgeIO.ReadZge(reader));
  value = list;
  return true;
 }
 public override void Write(ImageWrapper2 value, System.IO.BinaryWriter writer, ResourceHolder7 resources)
 {
  PointList list = value as PointList;
  ZgeIO.WriteZge(writer, list.dttm());
 }
}
