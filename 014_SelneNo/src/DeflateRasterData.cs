/*
 * Holds raster rows as deflate-compressed bytes in a MemoryStream behind a DeflateStream. With
 * null data it compresses: it writes two fixed bytes first, Decode feeds rows in, and GetPixelData
 * closes the deflate stream and returns the whole buffer. With data it decompresses: it skips the
 * first two bytes, and Encode pulls one full image of rows out.
 */
using System;
using System.IO;
using System.IO.Compression;

internal sealed class DeflateRasterData : RasterBuffer2
{
  private MemoryStream stream;
  private DeflateStream deflateStream;

  public DeflateRasterData(byte[] data, SelneNo.Size size, int bitsPerPixel) : base(size, bitsPerPixel)
  {
    if (data == null)
    {
      this.InitCompression();
      return;
    }

    this.InitDecompression(data);
  }

  protected override bool UsesHorizontalPredictor() => false;

  public override byte[] GetPixelData()
  {
    // Closing flushes the pending compressed bytes into the MemoryStream.
    this.deflateStream.Close();
    // A length of exactly 2 means only the two prefix bytes are present, so an empty array is
    // returned instead.
    if (this.stream.Length == 2L)
      return new byte[0];
    return this.stream.ToArray();
  }

  internal override void Encode(byte[] buffer)
  {
    SelneNo.Size size = this.GetSize();
    long num1 = (long) size.Height * (long) this.GetRowBytes();

    PsdIoHelpers.ValidateAllocationSize(num1);
    // The expected size is Height times row bytes, so 10 rows of 4 bytes need 40. ReadAtLeast
    // returns fewer bytes only at end of stream, and that case throws below.
    long num2 = (long) this.deflateStream.ReadAtLeast(new Span<byte>(buffer, 0, (int) num1), (int) num1, false);
    if (num2 != num1)
      throw new System.Exception(StringDecoder.DecodeString(312530541));
  }

  internal override void Decode(byte[] buffer)
  {
    this.deflateStream.Write(buffer, 0, buffer.Length);
  }

  private void InitCompression()
  {
    this.stream = new MemoryStream();
    // These two prefix bytes go ahead of the deflate data; InitDecompression skips the same two
    // bytes when reading.
    this.stream.WriteByte((byte) 72);
    this.stream.WriteByte((byte) 137);
    // leaveOpen keeps the MemoryStream open after GetPixelData closes the deflate stream, so
    // Length and ToArray still work.
    this.deflateStream = new DeflateStream((Stream) this.stream, CompressionMode.Compress, true);
  }

  private void InitDecompression(byte[] data)
  {
    this.stream = new MemoryStream(data);
    this.stream.ReadByte();
    this.stream.ReadByte();
    this.deflateStream = new DeflateStream((Stream) this.stream, CompressionMode.Decompress, true);
  }
}
