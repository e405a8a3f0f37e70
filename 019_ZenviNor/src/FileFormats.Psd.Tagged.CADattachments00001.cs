using System;
using System.IO;

using ZenviNor;
using ZenviNor.FileFormats.Psd;

/// <summary>
/// Thumbnail resource containing thumbnail image and its metadata 
/// </summary> 
[StringValue]
internal sealed class PsdRasterData
{

    /// <summary>
    /// Gets the list of <see langword="int"/> values representing 32-bit ARGB image.
    /// </summary> 
    public int[] GetPixels()
    {
        return this.m_argb32Thumbnail;
    }

    /// <summary>
    /// Sets the thumbnail pixels list 
    /// </summary>
    public void SetPixels(int[] value)
    {
        this.m_argb32Thumbnail = value;
    }

    /// <summary>
    /// Gets the thumbnail format 
    /// </summary>
    public int GetFileVersion()
    {
        return this.m_format;
    }

    /// <summary>
    /// Sets the thumbnail format 
    /// </summary>
    private void SetFileVersion(int value)
    {
        this.m_format = value;
    }

    /// <summary>
    /// Gets the thumbnail size in bounds (width, height)
    /// </summary>
    public Rectangle GetBounds()
    {
        return this.m_size;
    }

    /// <summary>
    /// Sets the thumbnail size in bounds (width, height)
    /// </summary>
    private void SetBounds(Rectangle value)
    {
        this.m_size = value;
    }

    /// <summary>
    /// Gets the thumbnail bits per pixel
    /// </summary>
    public int GetChannelCount()
    {
        return this.m_bitsPerPixel;
    }

    /// <summary>
    /// Sets the thumbnail bits per pixel
    /// </summary>
    private void SetChannelCount(int value)
    {
        this.m_bitsPerPixel = value;
    }


    /// <summary>
    /// Gets the thumbnail size
    /// </summary>
    public int GetRawLength()
    {
        return this.m_thumbnailData.Length;
    }

    /// <summary>
    /// Sets the new thumbnail data and updates 32-bit ARGB image.
    /// When using with PSD image, don't forget to update the following attributes: [Resolution Info Resource (1005)]: Image Width and Height.
    /// </summary>
    /// <param name="argb32Thumbnail">The new thumbnail pixels</param>
    /// <param name="size">The new thumbnail bounds. argb32Thumbnail.Length must be equal to the size Width*Height</param>   
    public void ReplaceImage(int[] argb32Thumbnail, Rectangle size)
    {
        if ((size.Width * size.Height) != argb32Thumbnail.Length)
            throw new FormatException(ResourceStrings2.GetString(-923787540));

        this.SetBounds(size);
        this.SetPixels(ArrayHelper.CloneInts(argb32Thumbnail));

        // the code below will update the thumbnail data buffer
        this.SetThumbnailData();
    }

    /// <summary>
    /// Gets the whole bytes stream containing all data of the thumbnail resource. This is the only data stored in image resources of the PSD file.
    /// </summary> 
    public byte[] GetRawData()
    {
        return this.m_thumbnailData;
    }

    /// <summary>
    /// Constructor of the thumbnail resource class
    /// </summary>
    /// <param name="data">PSD resource data</param>
    /// <param name="colorMode">PSD image color mode</param>
    public PsdRasterData(byte[] data, ColorModes colorMode)
    {
        this.m_colorMode = colorMode;

        // The header is a run of big-endian 32-bit fields: format at 0, a skipped value at 4, a
        // 16-byte rectangle at 8 and the channel count at 24.
        this.SetFileVersion(BigEndianConverter.ReadInt32BigEndian(data, 0));
        int bitsPerPixel = BigEndianConverter.ReadInt32BigEndian(data, 4);

        // read image's size
        this.SetBounds(ReadRectangle(data, 8));

        this.SetChannelCount(BigEndianConverter.ReadInt32BigEndian(data, 24));

        // This offset points to the start of the actual JFIF formatted thumbnail
        int offset = 28;

        // Multichannel images carry 4 plane records and every other colour mode carries 5.
        int numPlanes = GetNumPlanes(m_colorMode);

        Rectangle imageBounds = this.GetBounds();
        // The 4-bytes-per-pixel buffer must fit in an int length. For example, 30000 by 20000
        // pixels needs 2,400,000,000 bytes, which exceeds int.MaxValue, so it is rejected.
        if (imageBounds.Width < 0 || imageBounds.Height < 0
            || (long)imageBounds.Width * imageBounds.Height * 4 > int.MaxValue)
        {
            throw new FormatException();
        }

        // This is a byte staging buffer that is later copied into the int pixel array, 4 bytes per
        // pixel.
        byte[] bits = new byte[this.GetBounds().Width * this.GetBounds().Height * 4];

        this.SetPixels(new int[this.GetBounds().Width * this.GetBounds().Height]);

        // Each plane record starts with a compressed flag and a payload size. The payload follows
        // those 8 bytes.
        for (int currentPlane = 0; currentPlane <= numPlanes - 1; currentPlane++)
        {
            bool planeCompressed = Convert.ToBoolean(BigEndianConverter.ReadInt32BigEndian(data, offset));

            int payloadSize = BigEndianConverter.ReadInt32BigEndian(data, offset + 4);

            // Checked in long so that a large payload size cannot wrap around and pass the bounds
            // check.
            if (payloadSize < 0 || (long)offset + 8 + payloadSize > data.Length)
            {
                throw new FormatException();
            }

            // An empty plane still occupies a fixed 32-byte record, so the offset moves past it
            // without reading anything.
            if (payloadSize == 0)
            {
                offset += 32;
                continue;
            }

            byte[] planeBuffer = null;
            // Only the first numPlanes - 2 records are decoded into colour bytes. The remaining
            // ones are not read.
            if (currentPlane <= numPlanes - 3)
            {
                Pair5<byte[], Rectangle> channel = this.ReadChannel(data, payloadSize, ref offset);

                planeBuffer = channel.GetFirst();
                Rectangle bounds = channel.GetSecond();

                // we've got the plane - assign its bytes
                int planeSize = bounds.Width * bounds.Height;
                for (int j = 0; j < planeSize; j++)
                {
                    // Plane 0 lands at byte 2, plane 1 at byte 1 and plane 2 at byte 0 of each
                    // pixel. In the little-endian int this gives red, green and blue in bits 16, 8
                    // and 0.
                    bits[j * 4 + (2 - currentPlane)] = planeBuffer[j];
                }
            }
            else
            {
                offset += 8 + payloadSize;
            }
        }

        // skip Padding within descriptor
        offset += GetDataPaddingLength(this.m_colorMode);

        // filling the rest of the container buffer with all other data from the original thumbnail
        this.m_thumbnailData = new byte[offset];

        // Only the bytes up to the end of the planes and padding are kept as the raw resource.
        System.Buffer.BlockCopy(data, 0, this.m_thumbnailData, 0, offset);

        for (int i = 0; i < bits.Length; i++)
        {
            // Alpha is forced to opaque because no plane supplies it.
            if ((i % 4) == 3)
                bits[i] = (byte)0xff;
        }

        // Copies raw bytes into the int array, so the result depends on little-endian byte order.
        System.Buffer.BlockCopy(bits, 0, this.m_argb32Thumbnail, 0, bits.Length);
    }

    /// <summary>
    /// Reads one plane of the thumbnail and moves the offset past its payload
    /// </summary>
    /// <param name="data">Data bytes</param>
    /// <param name="payloadSize">Size of the plane payload</param>
    /// <param name="offset">Offset of the plane record</param>
    /// <returns>Plane bytes and plane bounds</returns>
    private Pair5<byte[], Rectangle> ReadChannel(byte[] data, int payloadSize, ref int offset)
    {
        // The plane header has a skipped int, a bounds rectangle, a skipped short and one
        // compression byte, which makes 23 bytes after the 8-byte record prefix.
        BigEndianConverter.ReadInt32BigEndian(data, offset + 8);
        Rectangle bounds = ReadRectangle(data, offset + 12);
        BigEndianConverter.ReadInt16BigEndian(data, offset + 28);
        bool compressed = Convert.ToBoolean(data[offset + 30]);

        Rectangle imageBounds = this.GetBounds();
        // A plane may not hold more pixels than the thumbnail, because the caller writes it into a
        // buffer sized by the thumbnail.
        if (bounds.Width < 0 || bounds.Height < 0
            || (long)bounds.Width * bounds.Height > (long)imageBounds.Width * imageBounds.Height)
        {
            throw new FormatException();
        }

        int planeSize = bounds.Width * bounds.Height;
        int headerSize = 23;

        if (payloadSize < headerSize || (long)offset + 8 + payloadSize > data.Length)
        {
            throw new FormatException();
        }

        if (compressed)
        {
            // Compressed data is preceded by one 2-byte count per row, so the payload
            // must at least hold the header plus those counts.
            if ((long)payloadSize - headerSize - (long)bounds.Height * 2 < 0)
            {
                throw new FormatException();
            }
        }
        else if (payloadSize - headerSize > planeSize)
        {
            throw new FormatException();
        }

        byte[] planeBuffer = new byte[planeSize];

        if (compressed)
        {
            // the compressed data follows the row byte counts
            int compressedSize = payloadSize - headerSize - bounds.Height * 2;
            byte[] compressedData = new byte[compressedSize];
            System.Buffer.BlockCopy(data, offset + 8 + headerSize + bounds.Height * 2, compressedData, 0, compressedSize);

            RleDecompressStream decompressor = new RleDecompressStream(new StreamContainer(new MemoryStream(compressedData)) { Position = 0 }, compressedSize);
            decompressor.Read(planeBuffer, 0, planeSize);
        }
        else
        {
            System.Buffer.BlockCopy(data, offset + 8 + headerSize, planeBuffer, 0, payloadSize - headerSize);
        }

        // Advances past the 8-byte record prefix and the payload so that the next plane record can
        // be read.
        offset += 8 + payloadSize;

        return new Pair5<byte[], Rectangle>(planeBuffer, bounds);
    }

    /// <summary>
    /// Updates the thumbnail data buffer. This method will be called within class control when the thumbnail pixels are from the another image object
    /// </summary>
    private void SetThumbnailData()
    {
        using (var bufferStream = new StreamContainer(new MemoryStream(), true))
        {
            int currentOffset = (int)bufferStream.Position;

            // These magical constants are from File Formats Specification of Photoshop
            bufferStream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetFileVersion()));
            // This is a placeholder that is overwritten below with the descriptor length once it
            // is known.
            bufferStream.Write(BigEndianConverter.Int32ToBigEndianBytes(0));

            // write image's size
            this.WriteRectangle(bufferStream);

            bufferStream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetChannelCount())); // bits per pixel

            //At down there are bgr channels writing
            byte[][] channels = this.SplitChannels();
            int plane;

            var modifiedBounds = this.GetBounds();
            for (plane = 0; plane < 3; plane++)
            {
                bufferStream.Write(BigEndianConverter.Int32ToBigEndianBytes(1));
                // The payload is one byte per pixel plus the 23-byte plane header. For example, a
                // 10 by 10 thumbnail gives 123.
                bufferStream.Write(BigEndianConverter.Int32ToBigEndianBytes((modifiedBounds.Width * modifiedBounds.Height) + 23)); // payload size

                bufferStream.Write(BigEndianConverter.Int32ToBigEndianBytes(8));

                this.WriteRectangle(bufferStream);

                bufferStream.Write(BigEndianConverter.Int16ToBigEndianBytes(8));

                // A zero byte marks the plane as not compressed, matching the uncompressed payload
                // size written above.
                bufferStream.Write(new byte[1]); // is plane compressed

                // Write plane bytes
                bufferStream.Write(channels[plane]);
            }

            // padding of rest buffer with nulls
            byte[] padding = new byte[32];
            // times 2 because we need to write 64 bytes
            for (int i = 0; i < 2; i++)
                bufferStream.Write(padding);

            // the rest of the buffer should be padded with zeroes
            padding = new byte[Math.Max(GetDataPaddingLength(this.m_colorMode) - 4, 0)];


            // write the padding to buffer 
            bufferStream.Write(padding);

            // The length is measured before the trailing 4 bytes, so those bytes are not counted.
            int length = (int)bufferStream.Position - currentOffset;

            // let .NET zero out the padding byte
            bufferStream.Write(new byte[4]);


            // here we'll write a length of the descriptor in bytes
            bufferStream.Position = currentOffset + 4;
            bufferStream.Write(BigEndianConverter.Int32ToBigEndianBytes(length));

            // get the whole wrote buffer
            this.m_thumbnailData = bufferStream.ToBytes();
        }
    }

    /// <summary>
    /// Performs the splitting of one 32-bit argb to 24-bit bgr planes
    /// </summary>
    /// <returns><see langword="byte"/>[3] array where every inner byte array has a plane with bytes</returns> 
    private byte[][] SplitChannels()
    {
        int currentPixel;

        byte[][] channels = new byte[3][];
        for (int j = 0; j < 3; j++)
        {
            // Each plane has one byte per pixel, so it is sized from the bounds and not from the
            // pixel array.
            byte[] planeData = new byte[this.GetBounds().Width * this.GetBounds().Height];
            channels[j] = planeData;
        }

        for (currentPixel = 0; currentPixel < this.GetPixels().Length; currentPixel++)
        {
            // Takes red, green and blue from bits 16, 8 and 0. Alpha is dropped.
            channels[0][currentPixel] = (byte)(this.m_argb32Thumbnail[currentPixel] >> 16);
            channels[1][currentPixel] = (byte)(this.m_argb32Thumbnail[currentPixel] >> 8);
            channels[2][currentPixel] = (byte)(this.m_argb32Thumbnail[currentPixel]);
        }

        return channels;
    }

    /// <summary>
    /// Gets the number plane used in the thumbnail resource depending on the color space
    /// </summary> 
    private static int GetNumPlanes(ColorModes mode)
    {
        return mode == ColorModes.Multichannel ? 4 : 5;
    }

    /// <summary>
    /// Gets the padding size that follows the planes of the thumbnail resource
    /// </summary> 
    /// <returns>Padding size</returns>
    private int GetDataPaddingLength(ColorModes mode)
    {
        return mode == ColorModes.Multichannel ? 0 : 24;
    }

    /// <summary>
    /// Reads the rectangle from the byte, finalizes converter function
    /// </summary>
    /// <param name="data">Data bytes</param>
    /// <param name="offsetWithin">Offset of the data</param>
    /// <returns>Read <see cref="Rectangle"/> structure</returns> 
    private Rectangle ReadRectangle(byte[] data, int offsetWithin)
    {
        int top = BigEndianConverter.ReadInt32BigEndian(data, offsetWithin);
        int left = BigEndianConverter.ReadInt32BigEndian(data, offsetWithin + 4);
        int bottom = BigEndianConverter.ReadInt32BigEndian(data, offsetWithin + 8);
        int right = BigEndianConverter.ReadInt32BigEndian(data, offsetWithin + 12);

        // The stored values are edges, which are turned into width and height. For example, edges
        // 0, 0, 120, 160 give a 160 by 120 rectangle.
        return new Rectangle(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Writes the rectangle to the byte array, finalizes converter function
    /// </summary>
    /// <param name="container">Data container stream</param> 
    private void WriteRectangle(StreamContainer container)
    {
        Rectangle rect = this.GetBounds();
        container.Write(BigEndianConverter.Int32ToBigEndianBytes(rect.Top));
        container.Write(BigEndianConverter.Int32ToBigEndianBytes(rect.Left));
        container.Write(BigEndianConverter.Int32ToBigEndianBytes(rect.Bottom));
        container.Write(BigEndianConverter.Int32ToBigEndianBytes(rect.Right));
    }

    private Rectangle m_size;
    private int[] m_argb32Thumbnail;
    private byte[] m_thumbnailData;

    /// <summary>
    /// Thumbnail bits per pixel
    /// </summary> 
    private int m_bitsPerPixel;

    /// <summary>
    /// Thumbnail format
    /// </summary> 
    private int m_format;

    private ColorModes m_colorMode;
}
