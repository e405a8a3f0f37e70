/*
 * Chooses a raw-data loader by bits per pixel. For 1, 2, 4 and 16 it wraps the given loader in a
 * dedicated loader created with the same flag.
 */
using Aspose.PSD;

internal static class PartialLoaderFactory
{
    public static IPartialRawDataLoader CreateLoader(int bitsPerPixel, bool flag, IPartialRawDataLoader loader)
    {
        IPartialRawDataLoader result = null;
        switch (bitsPerPixel)
        {
            case 1:
                result = new BitUnpackingLoader(flag, loader);
                break;
            case 2:
                result = new TwoBitRawLoader(flag, loader);
                break;
            case 4:
                result = new Bit4RawLoader(flag, loader);
                break;
            case 16:
                result = new SixteenToEightBitLoader(flag, loader);
                break;
        }

        // Any other bit count, including 8, leaves result null.
        return result;
    }
}
