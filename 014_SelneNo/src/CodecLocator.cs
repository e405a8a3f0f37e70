/*
 * The static constructor fills a table of the installed GDI+ image encoders, keyed by format GUID,
 * once. FindCodec returns null when no encoder matches the format.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;

internal static class CodecLocator
{
    private static readonly Hashtable encoders = new Hashtable();
    static CodecLocator()
    {
        foreach (ImageCodecInfo encoder in ImageCodecInfo.GetImageEncoders())
        {
            encoders[encoder.FormatID] = encoder;
        }
    }
    public static ImageCodecInfo FindCodec(ImageFormat format)
    {
        return (ImageCodecInfo) encoders[format.Guid];
    }
}
