/*
 * Parses an ICO file's image directory from a BinaryReader that must be seekable and positioned at
 * the start of the file. For each directory entry it reads the size fields and the data offset,
 * then jumps to that offset. If a 40-byte DIB header is found there, it reads the colour table,
 * the pixels and an optional mask into a LayoutOptions. After each image it restores the position
 * just past the entry, so the next entry is read in sequence. Entries with any other header size
 * are skipped and flagged as PNG, and the flag throws only when no DIB entry was read at all.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class IconDirectoryReader
{
    private readonly BinaryReader m_iconDirReader;

    public IconDirectoryReader(BinaryReader iconDirReader)
    {
        if (iconDirReader == null)
        {
            throw new ArgumentNullException("reader");
        }
        this.m_iconDirReader = iconDirReader;
    }

    public List<LayoutOptions> ReadEntries()
    {
        // Skips the two 16-bit header fields that come before the image count.
        this.m_iconDirReader.ReadInt16();
        this.m_iconDirReader.ReadInt16();
        // Read as a signed 16-bit value, so a count above 32767 comes out negative and is rejected
        // below.
        int icoCount = this.m_iconDirReader.ReadInt16();
        if (icoCount < 0)
        {
            throw new InvalidDataException("The ICO file contains an invalid image count.");
        }

        List<LayoutOptions> icons = new List<LayoutOptions>(icoCount);
        bool containsPng = false;

        for (int i = 0; i < icoCount; i++)
        {
            // In an ICO entry a stored width or height of 0 means 256 pixels.
            int width = this.m_iconDirReader.ReadByte();

            if (width == 0)
            {
                width = 256;
            }

            int height = this.m_iconDirReader.ReadByte();
            if (height == 0)
            {
                height = 256;
            }

            int colorCount = this.m_iconDirReader.ReadByte();
            // Skips the reserved byte of the entry.
            this.m_iconDirReader.ReadByte();
            int planes = this.m_iconDirReader.ReadInt16();
            int bpp = this.m_iconDirReader.ReadInt16();
            int dataSize = this.m_iconDirReader.ReadInt32();
            int offset = this.m_iconDirReader.ReadInt32();
            // Position just past this 16-byte entry, where reading resumes after the image data
            // has been visited.
            long position = this.m_iconDirReader.BaseStream.Position;
            if (offset < 0 || offset > this.m_iconDirReader.BaseStream.Length)
            {
                throw new InvalidDataException("The ICO file contains an invalid image offset.");
            }
            this.m_iconDirReader.BaseStream.Position = offset;
            int headerSize = this.m_iconDirReader.ReadInt32();
            // 40 is the size of a BITMAPINFOHEADER. Any other value is taken as embedded PNG data,
            // which is not decoded.
            if (headerSize != 40)
            {
                containsPng = true;
                this.m_iconDirReader.BaseStream.Position = position;
                continue;
            }

            int dibWidth = this.m_iconDirReader.ReadInt32();
            int dibHeight = this.m_iconDirReader.ReadInt32();
            int dibPlanes = this.m_iconDirReader.ReadInt16();
            int bitCount = this.m_iconDirReader.ReadInt16();
            var compression = (ImageCompression)this.m_iconDirReader.ReadInt32();
            // Skips the header's image-size field, because the size used below comes from dataSize
            // in the directory entry.
            this.m_iconDirReader.ReadInt32();
            int horzRes = this.m_iconDirReader.ReadInt32();
            int vertRes = this.m_iconDirReader.ReadInt32();
            int clrUsed = this.m_iconDirReader.ReadInt32();
            int clrImportant = this.m_iconDirReader.ReadInt32();

            byte[] colorsTable = this.ReadBlock(ImageDecoder.GetColorTableSize(compression, bitCount, clrUsed));

            // Computed in long to avoid int overflow. For example, dibWidth 32 and bitCount 32
            // give 32*32*32/8 = 4096 bytes. ReadBlock rejects results above int.MaxValue.
            long pixelLength = ((long)dibWidth * dibWidth * bitCount) / 8;
            byte[] data = this.ReadBlock(pixelLength);
            int pixelStride = (int)pixelLength;
            byte[] mask = null;

            // A DIB height of twice the width marks an image stacked on a mask, for example 32
            // wide and 64 high.
            if (dibHeight == (long)dibWidth * 2)
            {
                long maskStride = ((long)dibWidth * dibWidth) / 8;
                // For example, dataSize 4264, a 40-byte header, no colour table, 4096 pixel bytes
                // and a 128-byte mask give skip 4224, which equals 4096 + 128, so no seek is
                // needed. Any difference moves the stream forward or back before the mask is read.
                long skip = (long)dataSize - headerSize - colorsTable.Length;

                if (skip != (pixelStride + maskStride))
                {
                    long target = this.m_iconDirReader.BaseStream.Position + (skip - (pixelStride + maskStride));
                    if (target < 0)
                    {
                        throw new InvalidDataException("The ICO file contains an invalid image size.");
                    }
                    this.m_iconDirReader.BaseStream.Position = target;
                }

                mask = this.ReadBlock(maskStride);
            }

            CipherParameters3 dibImage = new CipherParameters3(headerSize, dibPlanes, bitCount, compression, horzRes, vertRes, clrUsed, clrImportant, colorsTable, mask, data);
            // Restores the position saved after the entry, so the next loop pass reads the next
            // directory entry.
            this.m_iconDirReader.BaseStream.Position = position;

            icons.Add(new LayoutOptions(width, height, dataSize, colorCount, planes, bpp, dibImage));
        }

        if (containsPng)
        {
            // Mixed files return only their DIB entries. The exception is thrown only when every
            // entry was skipped as PNG.
            if (icons.Count == 0)
            {
                throw new NotImplementedException("A PNG image was encountered in the ICO file.");
            }
        }

        return icons;
    }

    /// <summary>
    /// A negative count or one above int.MaxValue throws. Otherwise the count is clamped to the
    /// bytes left in the stream, so a truncated file yields a shorter array instead of an
    /// exception.
    /// </summary>
    private byte[] ReadBlock(long count)
    {
        if (count < 0 || count > int.MaxValue)
        {
            throw new InvalidDataException("The ICO file contains an invalid image size.");
        }

        Stream stream = this.m_iconDirReader.BaseStream;
        long remaining = Math.Max(0L, stream.Length - stream.Position);
        return this.m_iconDirReader.ReadBytes((int)Math.Min(count, remaining));
    }
}
