using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Jpeg;

/// <summary>
/// Set of variables representing various values of the Jfif Marker
/// </summary>
internal sealed class JfifHeader
{
    /// <summary>
    /// The JFIF signature.
    /// </summary>
    internal static readonly byte[] JfifSignature;

    /// <summary>
    /// <see cref="JfifDensityUnits"/>
    /// </summary>
    private JfifDensityUnits densityUnits;

    /// <summary>
    /// Thumbnail image, may be null.
    /// </summary>
    private RasterCanvas thumbnail;

    /// <summary>
    /// The horizontal pixel density per unit.
    /// </summary>
    private short xDensity;

    /// <summary>
    /// The vertical pixel density per unit.
    /// </summary>
    private short yDensity;

    /// <summary>
    /// The version number of the JFIF specification to which this segment conforms.
    /// </summary>
    private short versionNumber = 0x0102;

    /// <summary>
    /// Initializes a new instance of the <see cref="JfifHeader"/> class.
    /// </summary>
    public JfifHeader()
    {
        this.thumbnail = null;
    }

    /// <summary>
    /// Gets the density units.
    /// </summary>
    /// <returns>The density units.</returns>
    public JfifDensityUnits GetDensityUnits()
    {
        return this.densityUnits;
    }

    /// <summary>
    /// Sets the density units.
    /// </summary>
    /// <param name="value">The density units.</param>
    public void SetDensityUnits(JfifDensityUnits value)
    {
        this.densityUnits = value;
    }

    /// <summary>
    /// Gets the thumbnail.
    /// </summary>
    /// <returns>The thumbnail.</returns>
    public RasterCanvas GetThumbnail()
    {
        return this.thumbnail;
    }

    /// <summary>
    /// Sets the thumbnail.
    /// </summary>
    /// <param name="value">The thumbnail.</param>
    public void SetThumbnail(RasterCanvas value)
    {
        // The previous thumbnail is disposed only after validation succeeds, and only when it is
        // a different instance from the new value.
        RasterCanvas image = value;
        if (image != null)
        {
            // Each thumbnail dimension is written as a single byte, so it must not exceed 255.
            if (image.GetDpiY() > 255 || image.GetDpiX() > 255)
            {
                throw new JpegException("The height of the thumbnail " +
                    "should be with the range of 0 to 255 inclusively.");
            }
            else if (image.GetDpiX() * image.GetDpiY() * 3 + 16 > 65535)
            {
                throw new JpegException("The sizes of the thumbnail are too large.");
            }
        }

        if (this.thumbnail != null && !ReferenceEquals(this.thumbnail, value))
        {
            ((IDisposable)this.thumbnail).Dispose();
        }

        this.thumbnail = value;
    }

    /// <summary>
    /// Gets the version number.
    /// </summary>
    /// <returns>The version number.</returns>
    public short GetVersion()
    {
        return this.versionNumber;
    }

    /// <summary>
    /// Sets the version number.
    /// </summary>
    /// <param name="value">The version number.</param>
    public void SetVersion(short value)
    {
        this.versionNumber = value;
    }

    /// <summary>
    /// Gets the horizontal pixel density.
    /// </summary>
    /// <returns>The X pixel density.</returns>
    public short GetDensityX()
    {
        return this.xDensity;
    }

    /// <summary>
    /// Sets the horizontal pixel density.
    /// </summary>
    /// <param name="value">The X pixel density.</param>
    public void SetDensityX(short value)
    {
        this.xDensity = value;
    }

    /// <summary>
    /// Gets the vertical pixel density.
    /// </summary>
    /// <returns>The Y pixel density.</returns>
    public short GetDensityY()
    {
        return this.yDensity;
    }

    /// <summary>
    /// Sets the vertical pixel density.
    /// </summary>
    /// <param name="value">The Y pixel density.</param>
    public void SetDensityY(short value)
    {
        this.yDensity = value;
    }

    /// <summary>
    /// Tries to parse <see cref="JfifHeader"/> from the stream.
    /// </summary>
    /// <param name="stream">Stream, from which to parse new <see cref="JfifHeader"/>.</param>
    /// <returns>Jfif segment on success, null - otherwise.</returns>
    internal static JfifHeader ReadHeader(JpegSegmentReader stream)
    {
        JfifHeader segment = null;

        int pos;
        byte[] hand = new byte[5];

        // The first word is the segment length; it is used only to skip a JFXX segment.
        stream.ReadWord(out pos);
        // Five identifier bytes are read, including the terminating zero byte.
        stream.Read(hand, 0, 5);

        var jfif = System.Text.Encoding.UTF8.GetString(hand, 0, hand.Length);
        if (jfif.StartsWith("JFIF"))
        {
            segment = new JfifHeader();
            stream.ReadWord(out var version);
            stream.ReadByte(out var densityUnits);
            segment.densityUnits = (JfifDensityUnits)(byte)densityUnits;
            stream.ReadWord(out var xDensity);
            stream.ReadWord(out var yDensity);
            segment.xDensity = (short)xDensity;
            segment.yDensity = (short)yDensity;

            stream.ReadByte(out var width);
            stream.ReadByte(out var height);

            // A zero width or height means no thumbnail; otherwise width*height RGB triplets
            // follow in order.
            if (height != 0 && width != 0)
            {
                var size = height * width;
                int[] argb = new int[size];

                for (var i = 0; i < size; i++)
                {
                    stream.ReadByte(out var red);
                    stream.ReadByte(out var green);
                    stream.ReadByte(out var blue);

                    // No alpha byte is set, so the alpha of every thumbnail pixel is zero.
                    int argbValue = (red << 16) + (green << 8) + blue;
                    argb[i] = argbValue;
                }

                segment.thumbnail = new JpegImage(width, height);
                segment.thumbnail.Layout(new Rectangle(0, 0, width, height), argb);
            }

            // The version is assigned last and overwrites the default of 0x0102.
            segment.versionNumber = (short)version;
        }
        else if (jfif.StartsWith("JFXX"))
        {
            // JFXX extension segments are skipped, and null is returned for them.
            stream.Skip(pos - 7);
        }

        return segment;
    }

    /// <summary>
    /// Saves the specified JFIF object to the JPEG bitmap stream.
    /// </summary>
    /// <param name="jfif">The jfif object.</param>
    /// <param name="dataStream">The destination JPEG bitmap data stream.</param>
    internal static void WriteHeader(JfifHeader jfif, ByteSink dataStream)
    {
        // Validation is repeated here because the thumbnail field can be set by ReadHeader without
        // passing through SetThumbnail.
        if (jfif.thumbnail != null)
        {
            if (jfif.thumbnail.GetDpiY() > 255 || jfif.thumbnail.GetDpiX() > 255)
            {
                throw new JpegException("The height of the thumbnail " +
                    "should be with the range of 0 to 255 inclusively.");
            }
            else if (jfif.thumbnail.GetDpiX() * jfif.thumbnail.GetDpiY() * 3 + 16 > 65535)
            {
                throw new JpegException("The sizes of the thumbnail are too large.");
            }
        }

        dataStream.WriteByte(255);
        dataStream.WriteByte(0xE0);

        // The length counts everything after the marker: 2 length + 5 identifier + 2 version + 1
        // units + 4 density + 2 thumbnail size = 16, plus 3 bytes per thumbnail pixel.
        dataStream.Write((ushort)(16 + ((jfif.thumbnail != null) ?
            (jfif.thumbnail.GetDpiX() * jfif.thumbnail.GetDpiY() * 3)
            : 0)));

        dataStream.WriteByte(0x4A);
        dataStream.WriteByte(0x46);
        dataStream.WriteByte(0x49);
        dataStream.WriteByte(0x46);
        dataStream.WriteByte(0);

        // Version 1.1 is always written here, whatever versionNumber holds.
        dataStream.WriteByte(1);
        dataStream.WriteByte(1);

        dataStream.WriteByte((byte)jfif.densityUnits);

        // Densities are stored as shorts and written as 16-bit values, so negative shorts come out
        // as values above 32767.
        dataStream.Write((ushort)jfif.xDensity);
        dataStream.Write((ushort)jfif.yDensity);

        if (jfif.thumbnail != null)
        {
            dataStream.WriteByte((byte)jfif.thumbnail.GetDpiX());
            dataStream.WriteByte((byte)jfif.thumbnail.GetDpiY());

            int[] array = jfif.GetThumbnail().ReadPixels(new Rectangle(0, 0, jfif.thumbnail.GetDpiX(), jfif.thumbnail.GetDpiY()));
            for (int i = 0; i < array.Length; i++)
            {
                int argb = array[i];

                // Only the RGB bytes are written; the alpha byte is dropped.
                dataStream.WriteByte((byte)(argb >> 16));
                dataStream.WriteByte((byte)(argb >> 8));
                dataStream.WriteByte((byte)(argb));
            }
        }
        else
        {
            dataStream.WriteByte(0);
            dataStream.WriteByte(0);
        }
    }
}
