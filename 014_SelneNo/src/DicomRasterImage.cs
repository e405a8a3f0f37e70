using System.IO;
using SelneNo;
using SelneNo.FileFormats.Dicom;
using System;

/// <summary>
/// Reads RLE pixel data as raw bytes. A page has either one fragment stream of packed pixels or
/// three fragment streams, one per colour plane.
/// </summary>
internal sealed class DicomRasterImage : DicomFragmentReader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DicomRasterImage" /> class.
    /// </summary>
    /// <param name="imageInfo">The image information.</param>
    public DicomRasterImage(DicomImageInfo imageInfo)
        : base(imageInfo)
    {
    }
    /// <summary>
    /// Gets a value indicating whether this instance is raw data supported.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is raw data supported; otherwise, <c>false</c>.
    /// </value>
    public override bool IsRawDataSupported
    {
        get { return true; }
    }

    /// <summary>
    /// Performs the actual data reading for the specified rectangle at the specified page.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="frame">The page.</param>
    /// <param name="loader">The loader</param>
    protected override void LoadPartialArgb32(Rectangle rectangle, int frame, IPartialArgb32PixelLoader loader)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Loads the raw data process.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="frame">The page.</param>
    /// <param name="loader">The loader.</param>
    /// <exception cref="InvalidDataException">No data</exception>
    protected override void LoadPartialRawData(Rectangle rectangle, int frame, IPartialRawDataLoader loader)
    {
        // Rewinds every fragment of the page, so the skips below count from the beginning of the
        // decompressed data.
        ClearCache(frame);

        var data = pagesInfo[frame].Data as RleDecompressStream[];
        if (data == null)
            throw new InvalidDataException(StringDecoder.DecodeString(312611094));

        if (rectangle.Right > ImageInfo.Width || rectangle.Left < 0 || rectangle.Bottom > ImageInfo.Height || rectangle.Top < 0)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312611125), StringDecoder.DecodeString(312611016));

        int colSkip;
        var bitsPerPixel = this.ImageInfo.ctqo();
        // With several fragments, each plane holds one byte per pixel, so a row is Width bytes. A
        // single fragment is sized from Width * bitsPerPixel through bkka.
        var buffer = new byte[data.Length > 1 ? rectangle.Width : BitUtils.bkka(rectangle.Width * bitsPerPixel)];
        var fullWidth = data.Length > 1 ? this.ImageInfo.Width : BitUtils.bkka(this.ImageInfo.Width * bitsPerPixel);
        // Byte offset of the rectangle's top-left pixel: the column part plus Y whole rows, e.g. Y
        // = 4 with fullWidth 512 adds 2048.
        var start = (data.Length > 1 ? rectangle.X : BitUtils.bkka(rectangle.X * bitsPerPixel)) + rectangle.Y * fullWidth;
        //red, green, blue
        SkipStrings(data[0], start);
        if (data.Length == 3)
        {
            SkipStrings(data[1], start);
            SkipStrings(data[2], start);
        }
        // Bytes of each row that lie outside the rectangle, e.g. fullWidth 512 and a 100-byte row
        // gives 412 to skip before the next row.
        colSkip = fullWidth - buffer.Length;
        int startOffset;
        int greenStartOffset;
        int blueStartOffset;
        // Strips keep the buffer within the memory manager's limit. conv is sized for the tallest
        // strip and reused for each strip.
        var stripHeight = ImageBase.CalculateStripHeight(MemoryMgr, rectangle, 4);
        var conv = new byte[BitUtils.bkka(rectangle.Width * bitsPerPixel) * stripHeight];


        foreach (var subrect in rectangle.cxfm(rectangle.Width, stripHeight))
        {
            startOffset = 0;
            // For three planes, conv holds all red rows first, then all green rows, then all blue
            // rows, each block Width * Height of this strip.
            greenStartOffset = subrect.Width * subrect.Height;
            blueStartOffset = greenStartOffset + subrect.Width * subrect.Height;

            for (int y = subrect.Y; y < subrect.Bottom; y++)
            {
                //next row for all color planes, it's not next rect
                if (y > rectangle.Y)
                {
                    SkipStrings(data[0], colSkip);
                    if (data.Length == 3)
                    {
                        SkipStrings(data[1], colSkip);
                        SkipStrings(data[2], colSkip);
                    }
                }
                data[0].ReadDecompressed(buffer, 0, buffer.Length);
                Array.Copy(buffer, 0, conv, startOffset, buffer.Length);
                startOffset += buffer.Length;
                if (data.Length == 3)
                {
                    //read green
                    data[1].ReadDecompressed(buffer, 0, buffer.Length);
                    Array.Copy(buffer, 0, conv, greenStartOffset, buffer.Length);
                    //read blue
                    data[2].ReadDecompressed(buffer, 0, buffer.Length);
                    Array.Copy(buffer, 0, conv, blueStartOffset, buffer.Length);

                    greenStartOffset += buffer.Length;
                    blueStartOffset += buffer.Length;
                }
            }

            // conv can be longer than this strip needs; the loader gets the strip's bounds to know
            // how much is valid.
            loader.Process(subrect, conv, subrect.Location, new Point(subrect.Right, subrect.Bottom));
        }
    }

    /// <summary>
    /// Loads the page by the specified page number.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="frame">The page number.</param>
    /// <param name="loadOptions">The load options.</param>
    protected override void LoadPage(Image image, Stream stream, int frame, LoadOptions loadOptions)
    {
        pagesInfo[frame].Dispose();
        pagesInfo[frame].Data = ReadRawData(stream, pagesInfo[frame]);
    }

    /// <summary>
    /// Fragment i begins at page start plus offsets[i]. Its length runs to the next offset, or to
    /// the end of the stream for the last one.
    /// </summary>
    private RleDecompressStream[] ReadRawData(Stream stream, PageInfo info)
    {
        ImageBase.SeekTo(info.Offset, stream);
        var startPage = stream.Position;
        //читаем таблицу соответствия фрагментов
        int[] offsets = ReadOffsetTable(stream);

        var result = new RleDecompressStream[offsets.Length];
        //высчитываем для очередного фрагмента размер и созадём подмассив для чтения данных
        for (int i = 0; i < offsets.Length; i++)
        {
            stream.Position = startPage + offsets[i];
            // E.g. offsets {64, 1064}: fragment 0 is 1000 bytes, and fragment 1 runs to the end of
            // the stream.
            var length = i == offsets.Length - 1 ? stream.Length - stream.Position : offsets[i + 1] - offsets[i];
            result[i] = new RleDecompressStream(new StreamContainer(stream), length );
        }
        return result;
    }


    /// <summary>
    /// Reads the offset table from image data
    /// </summary>
    /// <param name="stream">stream to read from</param>
    /// <returns>The fragment offsets</returns>
    private int[] ReadOffsetTable(Stream stream)
    {
        var countOfSubImages = ReadInt32(stream);
        // The table always occupies 15 entries. Skipping the unused ones leaves the stream past
        // the 64-byte header, e.g. 3 fragments skip 48 bytes.
        if (countOfSubImages < 0 || countOfSubImages > 15)
            throw new InvalidDataException("Invalid number of fragments in the offset table.");

        var result = new int[countOfSubImages];

        for (var i = 0; i < countOfSubImages; i++)
            result[i] = ReadInt32(stream);

        stream.Position += (15 - countOfSubImages) * sizeof(int); //skip the unused entries of the 15-entry table

        return result;
    }
    /// <summary>
    /// pass some strings in stream simple, without arithmetics
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="length">The length.</param>
    private void SkipStrings(RleDecompressStream data, int length)
    {
        // Zero or negative lengths do nothing.
        if (length > 0)
            data.ReadDecompressed(null, 0, length);
    }

    /// <summary>
    /// Clears stream cache
    /// </summary>
    /// <param name="frame">The frame to clear.</param>
    private void ClearCache(int frame)
    {
        // Pages not yet loaded have no fragment array, so there is nothing to reset.
        var data = pagesInfo[frame].Data as RleDecompressStream[];
        if (data == null) return;

        foreach (var item in data)
            item.Reset();
    }
}
