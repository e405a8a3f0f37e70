/*
 * Accepts a stream only if its first eight bytes, read as two big-endian Int32 values, equal two
 * fixed constants. It returns false when fewer than eight bytes arrive. ReadImage then builds a
 * FlagRecord from bytes 12 to 15.
 */
using SelneNo;

[Label]internal sealed class HeaderSignatureHandler:ImageLoaderBase {

  public HeaderSignatureHandler():base() {
  }

  public bool HasValidSignature(StreamContainer stream, int flags) {
    bool isValid = false;
    byte[] header = new byte[8];
    if (stream.Read(header) == 8)  {
      int first = BigEndianConverter.ReadBigEndianInt32(header, 0);
      int second = BigEndianConverter.ReadBigEndianInt32(header, 4);
      isValid = first == 943868237 && 1802398575 == second;
    } 

    return isValid;
  }

  public ImageHeaderBase ReadImage(StreamContainer stream, int flags) {
    stream.Seek(8, SeekOrigin.Begin);
    // The Int32 at offset 8 is read and dropped; this only moves the stream past it.
    BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
    return new FlagRecord(PsdStrings.ReadBytes(stream, 4L));
  }

}
