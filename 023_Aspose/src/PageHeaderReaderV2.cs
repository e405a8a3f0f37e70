/*
 * Reads a PageHeaderData record holding only a 32-bit signature and a length.
 */
using System.IO;

internal sealed class PageHeaderReaderV2 : HeaderReaderBase2
{
  public PageHeaderReaderV2()
  {
  }

  internal override Record2 Read(BinaryReader reader)
  {
    PageHeaderData header = new PageHeaderData();
    header.SetSignature(reader.ReadUInt32());
    header.SetLength(reader.ReadUInt32());
    return header;
  }
}
