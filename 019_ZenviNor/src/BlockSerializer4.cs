/// <summary>
/// Frames one entity as a length-prefixed block. WriteBlock serializes the entity into memory
/// first, so it can write the byte count as a 32-bit prefix ahead of the bytes. ReadBlock reads
/// that prefix and lets EntitySerializer2 consume the entity. It then throws BlockFormatException
/// if the bytes consumed differ from the prefix.
/// </summary>
internal static class BlockSerializer4
{
 public static OwnerRefHolder ReadBlock(System.IO.BinaryReader reader)
 {
  OwnerRefHolder holder = new OwnerRefHolder();
  int expectedLength = reader.ReadInt32();
  long start = reader.BaseStream.Position;
  holder.SetHandle(EntitySerializer2.ReadEntity(reader));
  int actualLength = (int)(reader.BaseStream.Position - start);
  if (expectedLength != actualLength)
  {
   throw new BlockFormatException(ResourceStrings2.GetString(-923685958));
  }
  return holder;
 }
 public static void WriteBlock(OwnerRefHolder holder, System.IO.BinaryWriter writer)
 {
  System.IO.MemoryStream buffer = new System.IO.MemoryStream();
  using (System.IO.BinaryWriter blockWriter = new System.IO.BinaryWriter(buffer))
  {
   EntitySerializer2.WriteEntity(holder.GetHandle(), blockWriter);
  }
  byte[] data = buffer.ToArray();
  writer.Write(data.Length);
  writer.Write(data, 0, data.Length);
 }
}
