/*
 * Converts between packed 32-bit pixels and 24-bit RGB byte triples, and builds a stream's record
 * reader only when one is first asked for. The RGB codec drops each pixel's top (alpha) byte when
 * writing bytes out, and keeps the target pixel's existing top byte when reading bytes back in.
 * The table record is fixed once it is built.
 */
using System.IO;
using SelneNo;

internal sealed class EntityProvider : NamedElement
{
    /// <summary>
    /// Each call returns a new TypeLabel bound to EntityProvider.
    /// </summary>
    private static ValueFormatter CreateFormatter()
    {
        return new TypeLabel<EntityProvider>();
    }
}

internal sealed class Rgb24PixelCodec : RasterLoader
{
    protected override PixelDataFormat PixelFormat { get { return PixelDataFormat.Rgb24Bpp; } }

    /// <summary>
    /// Writes three bytes per pixel from index 0, so result needs at least numberOfPixels * 3
    /// bytes; for example, pixel 0x80FF2010 becomes FF, 20, 10 and the 0x80 byte is dropped.
    /// </summary>
    protected override byte[] ConvertPixels(int[] imageData, int imageDataIndex, int numberOfPixels, byte[] result)
    {
        var j = 0;

        for (var pixelIndex = imageDataIndex; pixelIndex < imageDataIndex + numberOfPixels; pixelIndex++)
        {
            var pixel = imageData[pixelIndex];
            result[j++] = (byte) (pixel >> 16);
            result[j++] = (byte) (pixel >> 8);
            result[j++] = (byte) pixel;
        }

        return result;
    }

    protected override bool CanLoadStream(Stream imageStream) { return StreamFormatChecker.IsSecondaryFormat(imageStream); }

    /// <summary>
    /// Steps through data by the format's channel count and reads three bytes per step into
    /// successive pixels from pixelIndex on.
    /// </summary>
    protected override void CopyRgbRows(int[] pixels, int pixelIndex, byte[] data)
    {
        var bytesPerPixel = PixelFormat.ChannelsCount;
        for (var j = 0; j < data.Length; j += bytesPerPixel)
        {
            // The mask keeps the old top byte: an existing 0x80000000 with bytes FF, 20, 10 gives
            // 0x80FF2010.
            pixels[pixelIndex] = (pixels[pixelIndex] & unchecked((int) 0xFF000000)) |
                                 (data[j] << 16) |
                                 (data[j + 1] << 8) |
                                 (data[j + 2]);
            pixelIndex++;
        }
    }
}

internal sealed class LazyPackageReader : IValueSource2
{
    /// <summary>
    /// Stays null until the first CreateReader call, then every later reader shares it.
    /// </summary>
    private RecordWriter lazyReader;
    private Stream stream;
    private bool isLoaded;

    public LazyPackageReader(Stream imageStream)
    {
        this.stream = imageStream;
    }

    public bool GetIsLoaded()
    {
        return this.isLoaded;
    }

    public void SetIsLoaded(bool value)
    {
        this.isLoaded = value;
    }

    public RecordWriter GetLazyReader()
    {
        return this.lazyReader;
    }

    /// <summary>
    /// The RecordWriter is built once over the stored stream, but each call returns a new
    /// ElementWriter.
    /// </summary>
    public ElementWriter CreateReader()
    {
        if (this.lazyReader == null)
        {
            this.lazyReader = new RecordWriter(this, this.stream);
        }

        return new ElementWriter(this);
    }
}

/// <summary>
/// The setters are private and only the constructor calls them, so an entry never changes after
/// creation.
/// </summary>
internal sealed class TableEntry
{
    private string entryName;
    private DicomCompressionKind entryType;
    private DicomByteOrder entryOwner;
    private ushort firstValue;
    private ushort secondValue;
    private ushort thirdValue;
    private ushort fourthValue;

    public TableEntry(string entryName, DicomCompressionKind entryType, DicomByteOrder entryOwner,
               ushort firstValue, ushort secondValue, ushort thirdValue, ushort fourthValue)
    {
        this.SetEntryName(entryName);
        this.SetEntryType(entryType);
        this.SetEntryOwner(entryOwner);
        this.SetFirstValue(firstValue);
        this.SetSecondValue(secondValue);
        this.SetThirdValue(thirdValue);
        this.SetFourthValue(fourthValue);
    }

    public string GetEntryName()
    {
        return this.entryName;
    }

    private void SetEntryName(string value)
    {
        this.entryName = value;
    }

    public DicomCompressionKind GetEntryType()
    {
        return this.entryType;
    }

    private void SetEntryType(DicomCompressionKind value)
    {
        this.entryType = value;
    }

    public DicomByteOrder GetEntryOwner()
    {
        return this.entryOwner;
    }

    private void SetEntryOwner(DicomByteOrder value)
    {
        this.entryOwner = value;
    }

    public ushort GetFirstValue()
    {
        return this.firstValue;
    }

    private void SetFirstValue(ushort value)
    {
        this.firstValue = value;
    }

    public ushort GetSecondValue()
    {
        return this.secondValue;
    }

    private void SetSecondValue(ushort value)
    {
        this.secondValue = value;
    }

    public ushort GetThirdValue()
    {
        return this.thirdValue;
    }

    private void SetThirdValue(ushort value)
    {
        this.thirdValue = value;
    }

    public ushort GetFourthValue()
    {
        return this.fourthValue;
    }

    private void SetFourthValue(ushort value)
    {
        this.fourthValue = value;
    }
}
