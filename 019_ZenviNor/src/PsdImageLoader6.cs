using System;
using System.Text;

using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Sources;

/// <summary>
/// Image data section: the compression type, a copy of the header, the palette and the start
/// position in the stream.
/// </summary>
[StringValue]
internal
sealed class PsdImageLoader6
{
    /// <summary>
    /// Holds compression method.
    /// </summary>
    private CompressionType3 compression = CompressionType3.RLE;


    /// <summary>
    /// Holds mask section data.
    /// </summary>
    private PsdHeader header;

    /// <summary>
    /// Holds header data.
    /// </summary>
    private ColorKey colorKey;

    /// <summary>
    /// Holds image data position.
    /// </summary>
    private long dataPosition;

    /// <summary>
    /// Holds color map.
    /// </summary>
    private IIndexedPalette palette;

    /// <summary>
    /// Holds image data bytes.
    /// </summary>
    private StreamContainer stream = null;

    /// <summary>
    /// Gets compression method.
    /// </summary>
    public CompressionType3 GetCompression()
    {
        return this.compression;
    }

    /// <summary>
    /// Sets compression method.
    /// </summary>
    public void SetCompression(CompressionType3 value)
    {
        this.compression = value;
    }

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="stream">The input stream.</param>
    /// <param name="maskSection">The mask section.</param>
    /// <param name="palette">The color palette.</param>
    /// <param name="isPsd"></param>
    public static PsdImageLoader6 Create(StreamContainer stream, PsdHeader maskSection, IColorPalette palette, bool isPsd)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923773607));
        }

        if (maskSection == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923773650));
        }

        PsdImageLoader6 section = new PsdImageLoader6();

        // Only when isPsd is false is a 2-byte big-endian compression code read from the stream;
        // otherwise the default, RLE, is kept.
        if (!isPsd)
        {
            // read file type
            byte[] bytes = new byte[2];
            if (stream.Read(bytes) != bytes.Length)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923773645));
            }

            short value = BigEndianConverter.ReadInt16BigEndian(bytes, 0);
            // Undefined compression codes are rejected before the cast.
            if (!Enum.IsDefined(typeof(CompressionType3), value))
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923773247));
            }

            section.compression = (CompressionType3)value;
        }

        // store header
        section.colorKey = new ColorKey(maskSection.GetColorMode(), section.GetCompression(), maskSection.GetBitsPerChannel());

        // store mask section
        section.header = maskSection.Clone();

        // store palette
        section.palette = IndexedPalette.CreateFrom(palette);

        // store position and stream
        section.dataPosition = stream.Position;
        section.stream = stream;

        return section;
    }

    /// <summary>
    /// Loads image data.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="alpha">The alpha data.</param>
    /// <param name="size"></param>
    /// <returns>
    /// Loaded data.
    /// </returns>
    public IStreamedImage LoadImage(StreamSource pixels, StreamSource alpha, EntityAppearance size)
    {
        IStreamedImage data = null;
        // Without a stream, for example after SetStream(null), this returns null.
        if (this.stream != null)
        {
            data = FormatHandlerRegistry.LoadImage(this.colorKey, this.stream, this.dataPosition, this.header, this.palette, pixels, alpha, size);
        }

        return data;
    }

    /// <summary>
    /// Saves image data.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public void WriteCompression(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923773435));
        }
        else
        {
            // Only code 0 or RLE can be written; all other types throw.
            if (!((short)this.compression == 0 || this.compression == CompressionType3.RLE))
            {
                throw new NotImplementedException(ResourceStrings2.GetString(-923773430));
            }
        }

        stream.Write(BigEndianConverter.Int16ToBigEndianBytes((short)this.compression));
    }

    /// <summary>
    /// Sets the stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    internal void SetStream(StreamContainer stream)
    {
        this.stream = stream;
    }
}
