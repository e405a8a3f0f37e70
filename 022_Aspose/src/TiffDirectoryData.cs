/*
 * Record of image size, sample layout, compression, directory entries and their count, next offset
 * and resolution.
 */
#pragma warning disable 108

internal sealed class TiffDirectoryData
{
    int width;
    int height;
    int bitsPerSample;
    int samplesPerPixel;
    uint compression;
    bx[] entries;
    uint nextOffset;
    int entryCount;
    float resolution;
}

#pragma warning restore 108
