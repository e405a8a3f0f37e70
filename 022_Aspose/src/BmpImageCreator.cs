/// <summary>
/// Creates a BMP image from BmpOptions after three checks: the options must be BmpOptions, the
/// height must not be negative, and depths of 8 bits or fewer need a palette. Size, bit depth,
/// palette, compression and both resolutions go to the ecx constructor. If that constructor throws,
/// the stream is disposed and the exception is rethrown.
/// </summary>
internal sealed class BmpImageCreator : Aspose.PSD.IImageCreator
{
    public BmpImageCreator()
    {
    }
    public Aspose.PSD.Image Create(Aspose.PSD.StreamContainer stream, Aspose.PSD.ImageOptionsBase options, int width, int height)
    {
        Aspose.PSD.ImageOptions.BmpOptions bmpOptions = options as Aspose.PSD.ImageOptions.BmpOptions;
        if (bmpOptions == null)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.szd(1625574672), StringTable.szd(1625574667));
        }
        // A height of zero passes, and the width is not checked here.
        if (height < 0)
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.BmpImageException(StringTable.szd(1625574902));
        }
        if (bmpOptions.BitsPerPixel <= 0x08 && bmpOptions.Palette == null)
        {
            throw new System.ArgumentException(StringTable.szd(1625574859), StringTable.szd(1625574791));
        }
        try
        {
            return new ecx(width, height, (ushort)bmpOptions.BitsPerPixel, bmpOptions.Palette, bmpOptions.Compression, bmpOptions.ResolutionSettings.HorizontalResolution, bmpOptions.ResolutionSettings.VerticalResolution);
        }
        catch
        {
            stream.Dispose();
            throw;
        }
    }
}
