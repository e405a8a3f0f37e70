/// <summary>
/// Replaces the record with a ShortRange built from it, fills lower and then upper from two
/// little-endian 16-bit reads, and always returns true.
/// </summary>
internal sealed class HeaderReader18 : RecordReaderBase
{
 internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
 {
  ShortRange range = new ShortRange(record);
  System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
  range.SetLower(reader.ReadInt16());
  range.SetUpper(reader.ReadInt16());
  record = range;
  return true;
 }
}
