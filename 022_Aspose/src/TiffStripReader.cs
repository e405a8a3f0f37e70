/*
 * Strip reader for a rectangular section of a TIFF image that splits the StripOffsets tag into one
 * offset array per plane. The constructor takes the section's left and right edges, and gets the
 * plane count and bits per sample from mwq. It asks the loader for an image source, sizes a row
 * buffer by strips per plane, and derives per-plane byte counts.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

#pragma warning disable 108

internal sealed class TiffStripReader : StripReaderBase
{
    readonly TiffPartialLoader loader;
    readonly RowBuffer rowBuffer;
    readonly int bitsPerSample;
    readonly int planeCount;
    readonly int right;
    readonly int left;
    readonly int lastByteIndex;
    readonly int bytesPerPixel;
    readonly uint[][] stripOffsets;
    readonly ImageSourceBase4 imageSource;

    int currentStrip;

    int currentRow;

    public TiffStripReader(TiffPartialLoader tiffLoader, TiffStreamReader reader, RawDataSettings settings, IPartialRawDataLoader partialLoader, Rectangle section)
        : base(reader, settings, partialLoader, tiffLoader)
    {
        loader = tiffLoader;
        left = section.Left;
        right = section.Right;
        planeCount = mwq().hzv;
        imageSource = tiffLoader.fzn(qde, mwq(), section);
        bitsPerSample = mwq().hzu;
        // Rounds bits per pixel up to whole bytes, then divides by the plane count; 8 bits with
        // aghl of 3 gives (24+7)/8 = 3, and with 3 planes gives 1.
        bytesPerPixel = (bitsPerSample * tiffLoader.aghl() + 7) / 8 / planeCount;
        // Same example: (24-1)/8 = 2, then divided by 3 planes gives 0.
        lastByteIndex = ((bitsPerSample * tiffLoader.aghl()) - 1) / 8 / planeCount;
        uint[] offsets = tiffLoader.aghm().abaf(TiffTags.StripOffsets);
        rowBuffer = new RowBuffer(tiffLoader.xfm(), offsets.Length / planeCount, tiffLoader.xfp());
        stripOffsets = new uint[planeCount][];
        int stripsPerPlane = offsets.Length / planeCount;
        uint[] allOffsets = tiffLoader.aghm().abaf(TiffTags.StripOffsets);
        // Offsets are read as planes stored back to back. With 6 offsets and 2 planes, plane 0
        // takes entries 0 to 2 and plane 1 takes 3 to 5. A remainder from the integer division,
        // such as the seventh of 7 offsets, is left out.
        for (int i = 0; i < planeCount; i++)
        {
            offsets = new uint[stripsPerPlane];
            System.Array.Copy(allOffsets, i * stripsPerPlane, offsets, 0, stripsPerPlane);
            stripOffsets[i] = offsets;
        }
    }
}

#pragma warning restore 108
