/*
 * Reads a header record: a 16-bit name length, the name bytes kept both as an ASCII string and
 * raw, then two more 16-bit values.
 */
using System.IO;
using System.Text;

internal sealed class HeaderReader2:HeaderReaderBase {
  public HeaderReader2() {
  }
  internal override bool Read(ref RecordBase4 record, Stream stream) {
    HeaderData3 header=new HeaderData3(record);
    BinaryReader reader=new BinaryReader(stream);
    header.d(reader.ReadInt16());
    // Rounds the length from header.d() up to even, so 5 reads 6 bytes and 4 reads 4.
    int paddedLength=header.d()+header.d()%2;
    byte[] nameBytes=reader.ReadBytes(paddedLength);
    header.d(Encoding.ASCII.GetString(nameBytes));
    header.d(nameBytes);
    header.c(reader.ReadInt16());
    header.v(reader.ReadInt16());
    record=header;
    return true;
  }
}
