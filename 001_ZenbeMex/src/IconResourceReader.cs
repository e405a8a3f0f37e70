/*
 * Reads an icon directory from a binary stream. A header of three 16-bit fields is read, and only
 * the count is used. Each 16-byte directory entry is followed by a jump to its image, where a
 * 40-byte bitmap header, palette, XOR mask and optional AND mask are parsed. The reader then
 * returns to the directory for the next entry. Images with another header size are skipped, and
 * the read fails only if every entry was skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class IconResourceReader
{
    private readonly BinaryReader reader;

    public IconResourceReader(BinaryReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076917460));
        }

        this.reader = reader;
    }

    public List<IconEntry> ReadIconEntries()
    {
        this.reader.ReadInt16();
        this.reader.ReadInt16();

        // The count is signed, so a stored value above 32767 reads as negative and is rejected.
        int count = this.reader.ReadInt16();
        if (count < 0)
        {
            throw new InvalidDataException();
        }

        var unsupported = false;
        var entries = new List<IconEntry>(count);
        for (var i = 0; i < count; i++)
        {
            int width = this.reader.ReadByte();
            // A stored dimension of 0 means 256, so bytes 0 and 16 give a 256-by-16 entry.
            if (width == 0)
            {
                width = 256;
            }

            int height = this.reader.ReadByte();
            if (height == 0)
            {
                height = 256;
            }

            int colorCount = this.reader.ReadByte();
            this.reader.ReadByte();
            int planes = this.reader.ReadInt16();
            int bitCount = this.reader.ReadInt16();
            var bytesInResource = this.reader.ReadInt32();
            var imageOffset = this.reader.ReadInt32();
            // This position is the start of the next directory entry, and both branches return
            // here.
            var position = this.reader.BaseStream.Position;
            if (imageOffset < 0)
            {
                throw new InvalidDataException();
            }

            this.reader.BaseStream.Position = imageOffset;
            var size = this.reader.ReadInt32();
            if (size != 40)
            {
                unsupported = true;
                this.reader.BaseStream.Position = position;
            }
            else
            {
                var bitmapWidth = this.reader.ReadInt32();
                var bitmapHeight = this.reader.ReadInt32();
                int bitmapPlanes = this.reader.ReadInt16();
                int bpp = this.reader.ReadInt16();
                var compression = (ColorDepthKind)this.reader.ReadInt32();
                this.reader.ReadInt32();
                var xPixelsPerMeter = this.reader.ReadInt32();
                var yPixelsPerMeter = this.reader.ReadInt32();
                var colorsUsed = this.reader.ReadInt32();
                var colorsImportant = this.reader.ReadInt32();
                var palette = this.reader.ReadBytes(this.GetReadableLength(ImageCodecHelper.ComputeRowBytes(compression, bpp, colorsUsed)));
                // The mask size assumes a square image: 32 wide at 32 bpp gives 32*32*32/8 = 4096
                // bytes. Long arithmetic keeps large sizes from overflowing int.
                var xorLength = (long)bitmapWidth * bitmapWidth * bpp / 8;
                var xorMask = this.reader.ReadBytes(this.GetReadableLength(xorLength));
                byte[] andMask = null;
                // A bitmap height twice the width means XOR and AND masks are stacked. For width
                // 32 the AND mask is 32*32/8 = 128 bytes.
                if (bitmapHeight == bitmapWidth * 2)
                {
                    var andLength = (long)bitmapWidth * bitmapWidth / 8;
                    // Any gap between the declared size and header plus palette plus masks is
                    // skipped before the AND mask. For example, 4300 bytes with no palette leaves
                    // 4260, which is 36 more than 4096+128, so the reader moves 36 bytes ahead.
                    var remaining = (long)bytesInResource - size - palette.Length;
                    if (remaining != xorLength + andLength)
                    {
                        var newPosition = this.reader.BaseStream.Position + remaining - (xorLength + andLength);
                        if (newPosition < 0)
                        {
                            throw new InvalidDataException();
                        }

                        this.reader.BaseStream.Position = newPosition;
                    }

                    andMask = this.reader.ReadBytes(this.GetReadableLength(andLength));
                }

                var info = new EncryptionInfo5(size, bitmapPlanes, bpp, compression, xPixelsPerMeter, yPixelsPerMeter, colorsUsed, colorsImportant, palette, andMask, xorMask);
                this.reader.BaseStream.Position = position;
                entries.Add(new IconEntry(width, height, bytesInResource, colorCount, planes, bitCount, info));
            }
        }

        if (unsupported && entries.Count == 0)
        {
            throw new NotImplementedException(StringTable2.Lookup(-2076917415));
        }

        return entries;
    }

    /// <summary>
    /// Negative lengths throw. Otherwise the length is capped at the bytes left in the stream, so a
    /// truncated image yields shorter arrays instead of reading past the end.
    /// </summary>
    private int GetReadableLength(long length)
    {
        if (length < 0)
        {
            throw new InvalidDataException();
        }

        var available = Math.Max(0L, this.reader.BaseStream.Length - this.reader.BaseStream.Position);
        return (int)Math.Min(length, available);
    }
}
