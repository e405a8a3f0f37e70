/*
 * Reads a CMX raster record from the active stream by skipping fixed fields, setting a position
 * and parsing a bitmap block, plus a second block as the mask when a 32-bit marker follows.
 * ReadRasterImage registers a new image with the reader options and reads its header and optional
 * palette. It then either records where the raw data starts, when the reader is Modified, or reads
 * the bytes.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxRasterImageReader2 : PositionedRecord
{
    public override void ApplyToTarget(NestedStreamContext reader)
    {
        reader.GetActiveStream().Seek(7, System.IO.SeekOrigin.Current);

        // The stored position is the read value plus 20, e.g. 100 gives 120.
        SetPosition(reader.GetActiveWriter().ReadInt32() + 8 + 12);
        reader.GetActiveStream().Seek(44, System.IO.SeekOrigin.Current);

        ProcessBMP(reader, null, false);

        if (reader.GetActiveWriter().ReadInt32() == 0x4B53414D)
        {
            reader.GetActiveStream().Seek(8, System.IO.SeekOrigin.Current);
            ProcessBMP(reader, null, true);
        }
    }

    private static void ProcessBMP(NestedStreamContext reader, CmxRasterImage rasterImage, bool isMask)
    {
        var firstByte = reader.GetActiveWriter().ReadByte();
        var secondByte = reader.GetActiveWriter().ReadByte();

        // A 'BM' block only consumes a 32-bit value and 8 bytes and creates no image. An 'RI'
        // block is parsed, and any other signature leaves the stream just past the two bytes.
        if (firstByte == 'B' && secondByte == 'M')
        {
            reader.GetActiveWriter().ReadUInt32();
            reader.GetActiveStream().Seek(8, System.IO.SeekOrigin.Current);
        }
        else if (firstByte == 'R' && secondByte == 'I')
        {
            reader.GetActiveStream().Seek(22, System.IO.SeekOrigin.Current);
            ReadRasterImage(reader, rasterImage, isMask);
            reader.GetActiveStream().Seek(4, System.IO.SeekOrigin.Current);
        }
    }

    public static void ReadRasterImage(NestedStreamContext reader, CmxRasterImage rasterImage, bool isMask)
    {
        // ProcessBMP always passes null, so the header is parsed. A caller passing an existing
        // image skips straight to the data read.
        if (rasterImage == null)
        {
            rasterImage = new CmxRasterImage { IsMask = isMask };

            if (isMask)
                reader.GetOptions().SetRasterMask(rasterImage);
            else
                reader.GetOptions().SetRasterImage(rasterImage);

            rasterImage.ColorModel = reader.GetActiveWriter().ReadUInt32();
            reader.GetActiveStream().Seek(4, System.IO.SeekOrigin.Current);
            rasterImage.Width = reader.GetActiveWriter().ReadUInt32();
            rasterImage.Height = reader.GetActiveWriter().ReadUInt32();
            rasterImage.IsMask = isMask;
            reader.GetActiveStream().Seek(4, System.IO.SeekOrigin.Current);
            rasterImage.BitsPerPixel = reader.GetActiveWriter().ReadUInt32();
            rasterImage.BytesPerLine = reader.GetActiveWriter().ReadUInt32();
            rasterImage.Size = reader.GetActiveWriter().ReadUInt32();
            reader.GetActiveStream().Seek(24, System.IO.SeekOrigin.Current);
            // A palette is read only below 24 bits per pixel, for color models other than 5 and 6,
            // and not for masks.
            if (rasterImage.BitsPerPixel < 24 &&
                rasterImage.ColorModel != 5 &&
                rasterImage.ColorModel != 6 &&
                !isMask)
            {
                reader.GetActiveStream().Seek(2, System.IO.SeekOrigin.Current);
                var numColors = reader.GetActiveWriter().ReadUInt16();

                if (numColors > 0)
                {
                    rasterImage.ColorPalette = new int[numColors];
                    for (ushort i = 0; i < numColors; i++)
                    {
                        var b1 = reader.GetActiveWriter().ReadByte();
                        var b2 = reader.GetActiveWriter().ReadByte();
                        var b3 = reader.GetActiveWriter().ReadByte();

                        // The first byte lands lowest, e.g. 1, 2, 3 gives 0xFF030201.
                        rasterImage.ColorPalette[i] = unchecked((int)0xFF000000) | b3 << 16 | b2 << 8 | b1;
                    }
                }
            }

            rasterImage.SkipTransparency(reader);

            // In Modified mode the data start is recorded and Size + 8 bytes are skipped instead
            // of read.
            if (reader.Modified)
            {
                rasterImage.RawDataPosition = reader.GetActiveStream().Position;
                reader.GetActiveStream().Seek(rasterImage.Size + 8, System.IO.SeekOrigin.Current);
                return;
            }
        }

        if (rasterImage.Size == 0)
            return;

        var stream = reader.GetActiveStream();
        long available = System.Math.Max(0L, stream.Length - stream.Position);
        // The count is clamped to the bytes left and to int.MaxValue, e.g. Size 1000 with 600 left
        // reads 600.
        long count = System.Math.Min(System.Math.Min((long)rasterImage.Size, available), int.MaxValue);
        rasterImage.RawData = reader.GetActiveWriter().ReadBytes((int)count);
        reader.GetActiveStream().Seek(8, System.IO.SeekOrigin.Current);
    }
}
