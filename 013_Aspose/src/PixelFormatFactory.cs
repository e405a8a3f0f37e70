using System;

internal sealed class PixelFormatFactory
{
    public PixelFormatFactory()
    {
    }

    /// <summary>
    /// Maps 3 channels to an RGB format and 4 channels to an RGBA format, passing all four bytes
    /// through unchanged.
    /// </summary>
    public static RgbPixelFormat Create(byte channelCount, byte option1, byte option2, byte option3)
    {
        switch (channelCount)
        {
            case 3:
                return new RgbPixelFormat(channelCount, option1, option2, option3);
            case 4:
                return new RgbaPixelFormat(channelCount, option1, option2, option3);
            default:
                // Any other channel count, including 0, throws NotSupportedException.
                throw new NotSupportedException(StringTable.d(2013456436));
        }
    }
}
