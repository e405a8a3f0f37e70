/*
 * A list of FloatingShapeLayout3 records, built with base argument 26, that reads each record from
 * a BinaryReader.
 */
using System.IO;

internal sealed class RecordFactory : IndexedList3<FloatingShapeLayout3>
{
  internal RecordFactory()
    : base(26)
  {
  }

  protected override IBinarySerializable CreateRecord(BinaryReader reader) => (IBinarySerializable) new FloatingShapeLayout3(reader);
}
