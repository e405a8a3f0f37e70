/*
 * Reads four consecutive bytes from the stream into a new RgbaColor, passing them in stream order
 * to d, v, c and t, and returns the filled color as the record.
 */
using System.IO;

    internal sealed class ColorRecordReader : BinaryElementReader
    {
      public ColorRecordReader() { }
      internal override Record ReadElement(System.IO.BinaryReader reader)
      {
        RgbaColor color = new RgbaColor();
        color.d(reader.ReadByte());
        color.v(reader.ReadByte());
        color.c(reader.ReadByte());
        color.t(reader.ReadByte());
        return color;
      }
    }
