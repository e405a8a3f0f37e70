/*
 * Builds a list whose entries are each read as a BinaryRecord2 from a BinaryReader.
 */
using System.IO;

internal sealed class BinaryRecordConverter : ElementList<BinaryRecord2>
{
  internal BinaryRecordConverter()
    : base(4)
  {
  }

  protected override ISerializable2 CreateRecord(BinaryReader d)
  {
    return new BinaryRecord2(d);
  }
}
