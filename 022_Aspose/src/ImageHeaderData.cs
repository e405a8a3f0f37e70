/*
 * Plain record of image dimensions, compression code, data offset, data length and block size.
 */
#pragma warning disable 108

internal sealed class ImageHeaderData
{
    int width, height;
    uint compression;
    uint dataOffset;
    uint dataLength;
    uint blockSize;
}

#pragma warning restore 108
