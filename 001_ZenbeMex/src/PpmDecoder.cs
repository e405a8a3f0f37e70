/*
 * Decodes binary P6 PNM images from a seekable stream into three int band arrays. The constructor
 * parses the header so position marks the first pixel byte. Accumulate(block, band) reads the
 * requested area of all three bands at once and caches it. Merge returns a compact copy the caller
 * owns, and Accumulate() releases the stream.
 */
using System.IO;

/// <summary>
/// Internal class to represent a image data in PNM format.
/// </summary>
internal sealed class PpmDecoder : SequenceBase2
{
    private System.IO.Stream input;
    /// <summary>
    /// Bytes consumed from input; after the header it is the offset of the first pixel and the base
    /// of each row seek.
    /// </summary>
    private int position;
    private int bitDepth;
    private byte[] lineBuffer = null;

    /// <summary>
    /// Stands in for blocks not of Kind 3 and is reused, so a returned block may be refilled by the
    /// next call.
    /// </summary>
    private IntRaster tempRaster = null;

    public PpmDecoder(IFontNames fileName) : this(ErrorReporter2.StreamFactory.Open(fileName, "rb"))
    {
    }

    public PpmDecoder(string fileName) : this(ErrorReporter2.StreamFactory.Open(fileName, "rb"))
    {
    }

    /// <summary>
    /// Red, green and blue samples; returned blocks share these arrays rather than copies of them.
    /// </summary>
    private int[][] bands = new int[3][];

    /// <summary>
    /// Area now held in bands: Width and Height act as column and row origin, Stride and Dpi as
    /// pixel width and height.
    /// </summary>
    private IntRaster cachedArea = new IntRaster();

    public PpmDecoder(Stream stream)
    {
        input = stream;
        try
        {
            ReadMagicNumber();
            SkipWhitespaceAndComments();
            // startIndex gets the image width and endIndex the height; the maximum sample value is
            // read only to move past it, and depth is fixed at 8.
            startIndex = ReadInt();
            SkipWhitespaceAndComments();
            endIndex = ReadInt();
            SkipWhitespaceAndComments();
            ReadInt();
        }
        catch
        {
            stream.Dispose();
            input = null;
            throw;
        }
        componentCount = 3;
        bitDepth = 8;
    }

    /// <summary>
    /// Subtracted from each sample, so a byte of 200 becomes 72.
    /// </summary>
    public static int ChannelOffset = 128;

    /// <summary>
    /// Closes io stream.
    /// </summary>
    public override void Accumulate()
    {
        // input is null afterwards, so any later pixel read throws.
        input.Dispose();
        input = null;
        bands[0] = null;
        bands[1] = null;
        bands[2] = null;
        lineBuffer = null;
    }

    /// <summary>
    /// Returns the number of bits per sample in the given band in an Image.
    /// </summary>
    public override int Scale(int band)
    {
        if (band < 0 || band > 2)
            throw new System.ArgumentException();

        return bitDepth;
    }

    public override int Accumulate(int band)
    {
        if (band < 0 || band > 2)
            throw new System.ArgumentException();

        return 0;
    }

    public override PixelFormatBase Accumulate(PixelFormatBase block, int band)
    {
        if (band < 0 || band > 2)
            throw new System.ArgumentException();

        // check and copy
        if (block.Kind() != 3)
        {
            if (tempRaster == null)
                tempRaster = new IntRaster(block.Width, block.Height, block.Stride, block.Dpi);
            else
            {
                tempRaster.Width = block.Width;
                tempRaster.Height = block.Height;
                tempRaster.Stride = block.Stride;
                tempRaster.Dpi = block.Dpi;
            }

            block = tempRaster;
        }

        // Reload unless this band is cached and the request lies inside cachedArea; with cached
        // origin (0,0) and size 100 by 50, a 20 by 20 request at (10,5) is reused but one at
        // (90,5) is not.
        if (bands[band] == null ||
            cachedArea.Width > block.Width ||
            cachedArea.Height > block.Height ||
            cachedArea.Width + cachedArea.Stride < block.Width + block.Stride ||
            cachedArea.Height + cachedArea.Dpi < block.Height + block.Dpi
        )
        {
            if (bands[band] == null || bands[band].Length < block.Stride * block.Dpi)
                bands[band] = new int[block.Stride * block.Dpi];

            block.Kind(bands[band]);

            int other = (band + 1)%3;
            if (bands[other] == null || bands[other].Length < block.Stride * block.Dpi)
                bands[other] = new int[block.Stride * block.Dpi];

            other = (band + 2)%3;
            if (bands[other] == null || bands[other].Length < block.Stride * block.Dpi)
                bands[other] = new int[block.Stride * block.Dpi];

            cachedArea.Width = block.Width;
            cachedArea.Height = block.Height;
            cachedArea.Stride = block.Stride;
            cachedArea.Dpi = block.Dpi;

            if (lineBuffer == null || lineBuffer.Length < 3 * block.Stride)
                lineBuffer = new byte[3 * block.Stride];

            int[] r = bands[0];
            int[] g = bands[1];
            int[] b = bands[2];

            int i, j, y;
            try
            {
                for (y = block.Height + block.Dpi, i = block.Height; i < y; i++)
                {
                    // Row i starts at position + i*3*width, plus 3 bytes per skipped column; for
                    // width 640, row 2 from column 10 seeks to position + 3840 + 30.
                    input.Seek(position + i*3*startIndex + 3*block.Width, SeekOrigin.Begin);
                    StreamHelper2.ReadExactly(input, lineBuffer, 0, 3*block.Stride);

                    // j starts at the last pixel of this row's slot and bytes are taken from the
                    // end as b, g, r; with Stride 4, the 12 bytes of the first row fill j from 3
                    // down to 0.
                    j = (i - block.Height + 1)*block.Stride - 1; // offset into destination pixel arrays
                    for (int k = 3*block.Stride - 1; k >= 0;) {
                        // PNM data are always in RGB order.
                        b[j] = (lineBuffer[k--] & 0xff) - ChannelOffset;
                        g[j] = (lineBuffer[k--] & 0xff) - ChannelOffset;
                        r[j] = (lineBuffer[k--] & 0xff) - ChannelOffset;
                        j--;
                    }
                }
            }
            catch (System.IO.IOException ioe)
            {
                FatalErrorHandler.HandleFatal(ioe);
            }

            bands[0] = r;
            bands[1] = g;
            bands[2] = b;

            block.Kind(bands[band]);
            block.Alignment = 0;
            block.Offset = block.Stride;
        }
        else // reuse cache
        {
            block.Kind(bands[band]);
            // Alignment is the request's start inside the cached arrays and Offset the row pitch;
            // cached origin (0,0), Stride 100 and a request at column 10, row 5 give 510.
            block.Alignment = (block.Height - cachedArea.Height)*cachedArea.Stride + block.Width - cachedArea.Width;
            block.Offset = cachedArea.Stride;
        }

        block.IsCompressed = false;
        return block;
    }

    public override PixelFormatBase Merge(PixelFormatBase block, int band)
    {
        if (block.Kind() != 3)
            block = new IntRaster(block.Width, block.Height, block.Stride, block.Dpi);

        // The caller's array is saved before the payload is cleared, so Accumulate points the
        // block at a shared band array to copy from.
        int[] dst = (int[]) block.Payload();

        int w = block.Stride;
        int h = block.Dpi;

        block.Kind(null);

        Accumulate(block, band);

        if (dst == null)
            dst = new int[w*h];

        // calculate the rect of the store location
        if (block.Alignment == 0 && block.Offset == w)
            System.Array.Copy((System.Array) block.Payload(), 0, dst, 0, w*h);
        else
            for (int i = h - 1; i >= 0; i--)
                System.Array.Copy((System.Array) block.Payload(), block.Alignment + i*block.Offset, dst, i*w, w);

        block.Kind(dst);
        block.Alignment = 0;
        block.Offset = block.Stride;
        return block;
    }

    /// <summary>
    /// Gets next byte but don't forget to read at least one.
    /// </summary>
    private byte ReadNextByte()
    {
        // position tracks the stream offset. End of stream inside the header is reported as a
        // bad image.
        position++;
        int value = input.ReadByte();
        if (value < 0)
            throw new System.ArgumentException("Unexpected end of image header");
        return (byte) value;
    }

    /// <summary>
    /// Gets magic number from file and check it
    /// </summary>
    private void ReadMagicNumber()
    {
        byte[] magicNumbers = new byte[] {(byte) 'P', (byte) '6'};

        for (int i = 0; i < 2; i++)
        {
            byte b = ReadNextByte();
            if (b != magicNumbers[i])
            {
                if (i == 1 && b == '3') // For PPM file
                    throw new System.ArgumentException("Wrong image format");
                throw new System.ArgumentException("Bad magic number: ");
            }
        }
    }

    /// <summary>
    /// Gets integers and skip comments.
    /// </summary>
    private void SkipWhitespaceAndComments()
    {
        bool hasMoreInfo = false;
        while (!hasMoreInfo)
        {
            byte temp = ReadNextByte();

            if (temp == '#')
            {
                while (temp != '\n' && temp != '\r') temp = ReadNextByte();
                continue;
            }
            if (temp == '\t' || temp == '\n' || temp == '\r' || temp == ' ')
                continue;

            hasMoreInfo = true;
        }

        // The loop consumed the first non-blank byte, so position steps back one and the stream
        // seeks there for ReadInt to reread it.
        position = position - 1;
        // push back one byte in front of buffer
        input.Seek(position, SeekOrigin.Begin);
        // goto the position of the last unread byte.
    }

    /// <summary>
    /// Gets en int value given the file data stream.
    /// </summary>
    private int ReadInt()
    {
        int value = 0;
        byte tempByte = 0;

        tempByte = ReadNextByte();
        while (tempByte != ' ' && tempByte != '\n' && tempByte != '\t' &&
               tempByte != '\r')
        {
            // Reads base-10 digits until a space, tab, CR or LF, which is consumed; "640 " gives
            // 640.
            value = value*10 + tempByte - '0';
            tempByte = ReadNextByte();
        }

        return value;
    }

    public override bool Merge(int band)
    {
        if (band < 0 || band > 2)
            throw new System.ArgumentException();

        return false;
    }

    public override string ToString()
    {
        return "Image Width Dimension: " + startIndex.ToString() + "\nImage Height Dimension: " + endIndex.ToString() + "\n"
               + "\nUsed InputStream: " + input.ToString();
    }
}
