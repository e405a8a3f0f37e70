/*
 * Turns three-byte pixels into one 4-byte float per pixel holding a weighted gray, written in the
 * machine's byte order through BitConverter.
 */
using System;

internal sealed class RgbToFloatConverter : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int destinationX, int length, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int indexY, indexBytes, indexBytesEnd, indexX, indexDestination;
        byte r, g, b;
        float gray;
        byte[] grayBytes;

        for (indexY = 0; indexY < height; indexY++)
        {
            indexDestination = indexY * destinationStride + destinationOffset;
            indexBytes = destinationX + this.bjjh * indexY;
            indexBytesEnd = indexBytes;
            for (indexX = 0; indexX < width; indexX++)
            {
                r = bytes[indexBytesEnd++];
                g = bytes[indexBytesEnd++];
                b = bytes[indexBytesEnd++];
                // The 0.0722 weight falls on the first byte and 0.2126 on the third, so bytes 0,
                // 0, 255 give 54.213.
                gray = (0.2126f * b + 0.7152f * g + 0.0722f * r);
                grayBytes = BitConverter.GetBytes(gray);
                Buffer.BlockCopy(grayBytes, 0, destination, indexDestination, grayBytes.Length);
                // Advancing by the array length places the next float directly after this one.
                indexDestination += grayBytes.Length;
            }
        }
    }
}
