/*
 * Parses an icon directory from a seekable BinaryReader. For each directory entry it seeks to the
 * image data, reads a 40-byte bitmap header, palette, color bits and an optional mask, and returns
 * the entries it could read. After each image it seeks back to the saved directory position, so
 * reading the directory depends on that restore.
 */
using System;
using System.Collections.Generic;
using System.IO;


internal sealed class IconFileReader
{
    private readonly BinaryReader reader;

    /// <summary>
    /// A null reader throws ArgumentNullException.
    /// </summary>
    public IconFileReader(BinaryReader reader)
    {
        if (reader == null)
            throw new ArgumentNullException(StringTable.cgza(1247142695));

        this.reader = reader;
    }

    /// <summary>
    /// Reads the entries of the icon directory.
    /// </summary>
    public List<waw> ReadIconEntries()
    {
        reader.ReadInt16();   // reserved
        reader.ReadInt16();   // type
        // The reader must be at the start of the directory, and its stream must support Position
        // and Length.
        int iconCount = reader.ReadUInt16(); // number of icons
        bool skipped = false;

        List<waw> entries = new List<waw>(iconCount);
        for (int i = 0; i < iconCount; i++)
        {
            int width = reader.ReadByte();
            // A stored 0 means 256 in the one-byte size fields.
            width = width == 0 ? 256 : width;
            int height = reader.ReadByte();
            height = height == 0 ? 256 : height;
            int colorCount = reader.ReadByte();
            // reserved
            reader.ReadByte();

            int planes = reader.ReadInt16();
            int bitCount = reader.ReadInt16();
            int bytesInResource = reader.ReadInt32();
            int imageOffset = reader.ReadInt32();
            // This position is just past the 16-byte directory entry. Every path that seeks away
            // restores it, so the next iteration reads the next entry.
            long entryPosition = reader.BaseStream.Position;

            // The stream has not moved yet, so this skip needs no position restore.
            if (imageOffset < 0 || imageOffset > reader.BaseStream.Length)
            {
                skipped = true;
                continue;
            }

            reader.BaseStream.Position = imageOffset;
            // BITMAPINFOHEADER
            int headerSize = reader.ReadInt32();
            if (headerSize != 40)
            {
                // This is not a DIB icon and we cannot use it.
                skipped = true;
                reader.BaseStream.Position = entryPosition;
            }
            else
            {
                int bitmapWidth = reader.ReadInt32();
                int bitmapHeight = reader.ReadInt32();
                int bitmapPlanes = reader.ReadInt16();
                int bitmapBitCount = reader.ReadInt16();
                ShapeTypeCode compression = (ShapeTypeCode)reader.ReadInt32();
                // image size
                reader.ReadInt32();
                int xPelsPerMeter = reader.ReadInt32();
                int yPelsPerMeter = reader.ReadInt32();
                int colorsUsed = reader.ReadInt32();
                int colorsImportant = reader.ReadInt32();
                // The palette size comes from the compression, bit count and colors used.
                int paletteSize = ByteTransform.abom(compression, bitmapBitCount, colorsUsed);
                if (!FitsInStream(paletteSize))
                {
                    skipped = true;
                    reader.BaseStream.Position = entryPosition;
                    continue;
                }

                byte[] palette = reader.ReadBytes(paletteSize);
                // The multiplication is done in long so large values cannot overflow before
                // FitsInStream checks them. For example, 32 × 32 × 32 / 8 = 4096.
                long xorSize = (long)bitmapWidth * bitmapWidth * bitmapBitCount / 8;
                if (!FitsInStream(xorSize))
                {
                    skipped = true;
                    reader.BaseStream.Position = entryPosition;
                    continue;
                }

                // Colors of the size W x H.
                byte[] xorBits = reader.ReadBytes((int)xorSize);
                byte[] andMask = null;

                // A mask is read only when the height is twice the width. For width 32, andSize =
                // 32 × 32 / 8 = 128.
                if ((long)bitmapHeight == (long)bitmapWidth * 2)
                {
                    // Mask of the size W x H x 1bpp.
                    long andSize = (long)bitmapWidth * bitmapWidth / 8;
                    // With bytesInResource 4280 and an empty palette, remaining is 4240. Against
                    // 4096 + 128 = 4224, the 16 extra bytes are skipped before the mask.
                    long remaining = (long)bytesInResource - headerSize - palette.Length;
                    if (remaining != (xorSize + andSize))
                    {
                        long target = reader.BaseStream.Position + remaining - (xorSize + andSize);
                        if (target < 0 || target > reader.BaseStream.Length)
                        {
                            skipped = true;
                            reader.BaseStream.Position = entryPosition;
                            continue;
                        }

                        reader.BaseStream.Position = target;
                    }

                    if (!FitsInStream(andSize))
                    {
                        skipped = true;
                        reader.BaseStream.Position = entryPosition;
                        continue;
                    }

                    andMask = reader.ReadBytes((int)andSize);
                }

                bko imageHeader
                    = new bko(headerSize, bitmapPlanes, bitmapBitCount, compression,
                    xPelsPerMeter, yPelsPerMeter, colorsUsed, colorsImportant, palette, andMask, xorBits);
                // Restores the directory position; the sizes stored in the entry come from the
                // directory, not from the bitmap header.
                reader.BaseStream.Position = entryPosition;
                entries.Add(new waw(width, height, bytesInResource, colorCount, planes,
                    bitCount, imageHeader));
            }
        }

        // The method throws only when something was skipped and nothing was kept, so an empty
        // directory returns an empty list.
        if (skipped && entries.Count == 0)
        {
            throw new NotImplementedException(StringTable.cgza(1247142684));
        }

        return entries;
    }

    /// <summary>
    /// Requires the size to be non-negative, no larger than int.MaxValue so the later int cast
    /// keeps it, and no larger than the bytes left in the stream.
    /// </summary>
    private bool FitsInStream(long size)
    {
        return size >= 0 && size <= int.MaxValue
            && size <= reader.BaseStream.Length - reader.BaseStream.Position;
    }
}
