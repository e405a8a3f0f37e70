/*
 * Wraps bytes in a BufferedStreamRecord. Null throws ArgumentNullException, an empty array leaves
 * the buffer unset, and any other array gets a MemoryStream over the bytes.
 */
using System;
using System.IO;

[StringValue]
internal sealed class PsdFormatLoader : IBlobDecoder
{
  public int GetVersion() => 1039;

  public BinaryRecord Decode(byte[] bytes)
  {
    if (bytes == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923774313));
    BufferedStreamRecord record = new BufferedStreamRecord();
    if (bytes.Length != 0)
      record.SetBuffer(new MemoryStream(bytes));
    return record;
  }
}
