/*
 * Serializes a container record as its two leading values, then each item through one shared
 * point-pair serializer, then the trailer.
 */
using System.IO;

#nullable disable
internal sealed class ContainerWriter : RecordWriter4
{
  public ContainerWriter()
  {
  }

  internal override void Write(BinaryWriter writer, Record2 model)
  {
    ContainerData da = (ContainerData) model;
    writer.Write(da.GetFirstValue());
    writer.Write(da.GetSecondValue());
    PointPairSerializer serializer = new PointPairSerializer();
    // Items are written in the order GetItems enumerates them.
    foreach (ItemRecord2 item in da.GetItems())
      serializer.Write(writer, item);
    writer.Write(da.GetTrailer());
  }
}
