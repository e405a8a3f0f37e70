/*
 * Holds width, height and a compression flag for a record header; RecordHeaderParser.Parse fills
 * them in.
 */
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class RecordHeader9
{
  public short Width;
  public short Height;
  public bool IsCompressed;

  public RecordHeader9()
  {
  }

  public static RecordHeader9 Read(EndianBinaryReader reader, byte kind)
  {
    RecordHeader9 header = new RecordHeader9();
    RecordHeaderParser.Parse(reader, kind, header);
    return header;
  }
}
