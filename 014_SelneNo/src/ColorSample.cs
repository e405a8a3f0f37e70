/*
 * Holds one color sample as separate red, green and blue bytes, with a byte array and a short
 * count alongside.
 */
using SelneNo;
using SelneNo.Xmp;
using SelneNo.Exif;
using SelneNo.FileFormats.Avif;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Wmf;

internal sealed class ColorSample
{
    public byte Red;

    public byte Green;

    public byte Blue;

    public byte[] Data;

    public short Count;
}
