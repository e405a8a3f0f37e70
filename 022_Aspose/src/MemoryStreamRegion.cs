/*
 * MemoryStreamReader over an area of an image of the given size and bit depth. It also keeps its
 * own reference to the source MemoryStream, alongside five single-byte fields.
 */
using System.IO;
using Aspose.PSD;

#pragma warning disable 108

internal sealed class MemoryStreamRegion : MemoryStreamReader
{
    byte firstByte;

    byte secondByte;

    byte thirdByte;

    byte fourthByte;

    byte fifthByte;

    MemoryStream stream;

    public MemoryStreamRegion(MemoryStream source, int width, int height, int bitsPerPixel, Rectangle area)
        : base(source, width, height, bitsPerPixel, area)
    {
        stream = source;
    }
}

#pragma warning restore 108
