using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class EmfPlusBitmapReader
{
  private readonly EmfPlusBitmap bitmap;

  public EmfPlusBitmapReader(EmfPlusBitmap bitmap) => this.bitmap = bitmap;

  public EmfPlusBitmapData ReadBitmapData(Stream stream)
  {
    EmfPlusBitmapData plusBitmapData = new EmfPlusBitmapData();
    // For indexed formats the palette comes before the pixel rows, so it must be read first.
    if (PixelFormatFlags.IsIndexedFormat(this.bitmap.PixelFormat))
      plusBitmapData.Colors = PaletteSerializer.ReadPalette(new BinaryReader(stream));
    // Bytes per row are the high byte of the pixel format times width over 8, rounded up. For
    // example, 24 × 10 / 8 = 30; with a stride of 32, each row is followed by 2 padding bytes.
    long rowLength = ((long) PixelFormatFlags.GetHighByte(this.bitmap.PixelFormat) * (long) this.bitmap.Width + 7L) / 8L;
    long padding = (long) this.bitmap.Stride - rowLength;
    if (this.bitmap.Width < 0 || this.bitmap.Height < 0 || rowLength < 0L || padding < 0L)
      throw new InvalidDataException();
    long totalLength = rowLength * (long) this.bitmap.Height;
    // The packed pixel block must fit in one int-sized array and in what is left of the stream.
    if (totalLength > (long) int.MaxValue || totalLength > stream.Length - stream.Position)
      throw new InvalidDataException();
    int length1 = (int) rowLength;
    int length2 = (int) padding;
    byte[] buffer1 = new byte[(int) totalLength];
    int index = 0;
    for (int num = 0; num < this.bitmap.Height; ++num)
    {
      stream.Read(buffer1, index, length1);
      index += length1;
      // Padding is skipped, so PixelData holds the rows tightly packed at rowLength each.
      stream.Seek((long) length2, SeekOrigin.Current);
    }
    plusBitmapData.PixelData = buffer1;
    return plusBitmapData;
  }
}
