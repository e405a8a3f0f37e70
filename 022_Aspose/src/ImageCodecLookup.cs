/*
 * Static table built once at type initialization that maps each GDI+ image encoder's FormatID to
 * its ImageCodecInfo. A later encoder with the same FormatID replaces an earlier one.
 */
using System.Collections;

#pragma warning disable 108

internal static class ImageCodecLookup
{
    private static readonly Hashtable codecsByFormat;

    static ImageCodecLookup()
    {
        codecsByFormat = new Hashtable();

        foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders())
        {
            codecsByFormat[codec.FormatID] = codec;
        }
    }
}

#pragma warning restore 108
