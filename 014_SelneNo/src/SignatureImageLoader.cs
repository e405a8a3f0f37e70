/*
 * Recognizes a stream by two big-endian 32-bit values in its first eight bytes. It then loads the
 * length-prefixed block that follows into a ColorPaletteRecord.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Extensions;

[LabelAttribute]
internal sealed class SignatureImageLoader : ImageLoaderBase {
  public SignatureImageLoader() {
  }

  public bool CanLoad(StreamContainer stream, int options) {
    bool canLoad = false;
    byte[] header = new byte[8];
    if (stream.Read(header) == 8) {
      int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
      int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
      canLoad = signature == 943868237 && 1818588780 == key;
    }

    return canLoad;
  }

  public ImageHeaderBase Load(StreamContainer stream, int options) {
    // Load seeks past the eight signature bytes itself, so it does not rely on where CanLoad left
    // the stream.
    stream.Seek(8, SeekOrigin.Begin);
    int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4), 0);
    // The length must be non-negative and fit in the bytes left after the length field; otherwise
    // the read is refused.
    if (length < 0 || length > stream.Length - stream.Position) {
      throw new System.IO.InvalidDataException("Invalid block length.");
    }
    return new ColorPaletteRecord(PsdStrings.ReadBytes(stream, length));
  }
}
