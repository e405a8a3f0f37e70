/*
 * Reads a fixed-layout record into a FontFactory: five 32-bit integers, then eight single bytes,
 * four of them cast to enums and one wrapped in PackedFlags.
 */
using System.IO;

internal sealed class HeaderParser:RecordReaderBase {
  internal override Record4 Parse(BinaryReader br) {
    FontFactory record=new FontFactory();
    record.d(br.ReadInt32());
    record.v(br.ReadInt32());
    record.c(br.ReadInt32());
    record.t(br.ReadInt32());
    record.n(br.ReadInt32());
    record.d(br.ReadByte());
    record.v(br.ReadByte());
    record.c(br.ReadByte());
    record.d((ColorModel)br.ReadByte());
    record.d((Compression2)br.ReadByte());
    record.d((Filter)br.ReadByte());
    record.d((Interlace)br.ReadByte());
    record.d(new PackedFlags(br.ReadByte()));
    // The trailing 64 bytes are read as one block for Checksum.d; near the end of the stream
    // ReadBytes returns fewer bytes instead of throwing.
    byte[] checksumBytes=br.ReadBytes(64);
    record.d(Checksum.d(checksumBytes));
    return record;
  }
}
