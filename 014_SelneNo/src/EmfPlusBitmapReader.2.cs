/// <summary>
/// Reads an EMF+ bitmap's pixel rows from a stream into a new EmfPlusBitmapData, first reading a
/// palette when the bitmap's pixel format is indexed. It checks the sizes and that the stream holds
/// enough bytes. It then copies each row's used bytes and seeks past the stride padding, so the
/// returned pixels are packed with no gaps between rows.
/// </summary>
internal sealed class EmfPlusBitmapReader
{
    private readonly SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap bitmap;

    public EmfPlusBitmapReader(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap source)
    {
        bitmap = source;
    }

    public SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmapData ReadBitmapData(System.IO.Stream stream)
    {
        int rowLength;
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmapData data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmapData();
        if (PixelFormatBits.IsIndexed(bitmap.PixelFormat))
        {
            data.Colors = EmfPlusPaletteSerializer.ReadPalette(new System.IO.BinaryReader(stream));
        }

        // Computed in long so that a large width times bits per pixel cannot overflow before the
        // range check, and rounded up. For example, 24 bits at width 10 gives 30 bytes.
        long rowBytes = ((long)PixelFormatBits.GetPixelFormatIndex(bitmap.PixelFormat) * bitmap.Width + 7) / 8;
        if (bitmap.Width < 0 || bitmap.Height < 0 || rowBytes < 0 || rowBytes > int.MaxValue || bitmap.Stride < rowBytes)
        {
            throw new System.IO.InvalidDataException();
        }

        if (bitmap.Height > 0)
        {
            // The last row needs only rowBytes, not a whole stride: Height 3, Stride 32 and
            // rowBytes 30 need 2 * 32 + 30 = 94 bytes.
            long extent = (long)(bitmap.Height - 1) * bitmap.Stride + rowBytes;
            if (extent > stream.Length - stream.Position)
            {
                throw new System.IO.InvalidDataException();
            }
        }

        rowLength = (int)rowBytes;
        int offset, row;
        byte[] pixels;
        // Never negative, because a Stride below rowBytes was rejected above.
        int padding = bitmap.Stride - rowLength;
        pixels = new byte[bitmap.Height * rowLength];
        offset = 0;
        for (row = 0; row < bitmap.Height; row++)
        {
            stream.Read(pixels, offset, rowLength);
            offset += rowLength;
            stream.Seek(padding, System.IO.SeekOrigin.Current);
        }

        data.PixelData = pixels;
        return data;
    }
}
