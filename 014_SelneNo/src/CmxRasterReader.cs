/*
 * Parses a raster record from the chunk stream. It skips fixed header bytes, sets an offset from a
 * read int, reads one image block, and then reads a mask block if a given marker int follows.
 * ReadDib skips blocks tagged BM and hands blocks tagged RI to ReadRasterImage. ReadRasterImage
 * creates a CmxRasterImage, registers it with the context as an image or a mask, and reads its
 * dimensions, an optional palette and its pixel data. When the state is Locked, the pixel bytes
 * are not loaded: only their stream position is stored, and the bytes are skipped.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

/// <summary>
/// Reads raster images and their optional masks from a chunk.
/// </summary>
internal sealed class CmxRasterReader : RecordHandler
{
    /// <summary>
    /// Called when chunk read.
    /// Reads data following random access file pointer and fills data model with read data.
    /// </summary>
    /// <param name="header">Chunk header object.</param>
    public override void ReadRecord(StreamFilterState header)
    {
        header.GetStream().Seek(7, SeekOrigin.Current);
        // The stored offset is the read int plus 20.
        SetOffset(header.GetReader().ReadInt32() + 20);

        header.GetStream().Seek(44, SeekOrigin.Current);
        // A null image makes ReadRasterImage create and register a new one.
        ReadDib(header, null, false);

        // Reads mask if it exists.
        if (header.GetReader().ReadInt32() == 0x4B53414D)
        {
            header.GetStream().Seek(8, SeekOrigin.Current);
            ReadDib(header, null, true);
        }
    }

    private static void ReadDib(StreamFilterState header, CmxRasterImage image, bool isMask)
    {
        byte first = header.GetReader().ReadByte();
        byte second = header.GetReader().ReadByte();

        // Bitmap blocks are skipped.
        if (first == 'B' && second == 'M')
        {
            // The uint is read and discarded, and 8 more bytes are skipped. Nothing from a BM
            // block is stored.
            header.GetReader().ReadUInt32();
            header.GetStream().Seek(8, SeekOrigin.Current);
            return;
        }

        // Any other tag leaves the stream just after the two tag bytes.
        if (first == 'R' && second == 'I')
        {
            header.GetStream().Seek(22, SeekOrigin.Current);
            ReadRasterImage(header, image, isMask);
            header.GetStream().Seek(4, SeekOrigin.Current);
        }
    }

    public static void ReadRasterImage(StreamFilterState header, CmxRasterImage image, bool isMask)
    {
        // With a non-null image, the header and palette are not read. Only the pixel data is read,
        // sized by the image's existing Size.
        if (image == null)
        {
            image = new CmxRasterImage() { IsMask = isMask };
            if (isMask)
                header.GetContext().AddMask(image);
            else
                header.GetContext().AddImage(image);

            image.ColorModel = header.GetReader().ReadUInt32();
            header.GetStream().Seek(4, SeekOrigin.Current);
            image.Width = header.GetReader().ReadUInt32();
            image.Height = header.GetReader().ReadUInt32();
            image.IsMask = isMask;
            header.GetStream().Seek(4, SeekOrigin.Current);
            image.BitsPerPixel = header.GetReader().ReadUInt32();
            image.BytesPerLine = header.GetReader().ReadUInt32();
            image.Size = header.GetReader().ReadUInt32();

            header.GetStream().Seek(24, SeekOrigin.Current);

            // The palette is read only below 24 bits per pixel, for color models other than 5 and
            // 6, and never for masks.
            if (image.BitsPerPixel < 24 && image.ColorModel != 5 &&
                image.ColorModel != 6 && !isMask)
            {
                // Reads palette.
                header.GetStream().Seek(2, SeekOrigin.Current);
                ushort colorsCount = header.GetReader().ReadUInt16();
                if (colorsCount > 0)
                {
                    image.ColorPalette = new int[colorsCount];
                    for (ushort i = 0; i < colorsCount; i++)
                    {
                        byte b = header.GetReader().ReadByte();
                        byte g = header.GetReader().ReadByte();
                        byte r = header.GetReader().ReadByte();
                        // Each entry is 3 bytes in B, G, R order, packed as ARGB with alpha forced
                        // to 0xFF. For example, b=0x10, g=0x20, r=0x30 gives 0xFF302010.
                        image.ColorPalette[i] = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                    }
                }
            }

            image.AddRawDataList(header);
            
            // Locked mode skips Size + 8 bytes: the pixel data plus the same 8 trailing bytes the
            // unlocked path skips after reading.
            if (header.Locked)
            {
                image.RawDataPosition = header.GetStream().Position;
                header.GetStream().Seek(image.Size + 8, SeekOrigin.Current);
                return;
            }
        }

        // A zero size reads no data and also skips no trailing 8 bytes.
        if (image.Size == 0)
            return;

        // Reads bitmap data.
        var dataStream = header.GetStream();
        // The request is capped at the bytes left in the stream. For example, a Size of 1000 with
        // 600 bytes left reads 600.
        long available = Math.Max(0L, dataStream.Length - dataStream.Position);
        image.RawData = header.GetReader().ReadBytes((int)Math.Min((long)image.Size, available));
        header.GetStream().Seek(8, SeekOrigin.Current);
    }
}
