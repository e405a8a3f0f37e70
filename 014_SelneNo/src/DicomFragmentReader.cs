/*
 * Turns the pixel-data fragments already recorded in ImageInfo into the pagesInfo array of offset
 * and length pairs. It refuses a transfer syntax whose compressor type is the default value, and a
 * single-frame image split over several fragments.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;

internal abstract class DicomFragmentReader : ImageBase
{
    #region Public Methods

    /// <summary>
    /// Reads the page information of the pixel data fragments.
    /// </summary>
    /// <param name="stream">
    /// The stream.
    /// </param>
    /// <exception cref="DicomImageException">
    /// </exception>
    public override void Load(Stream stream)
    {
        this.ReadPixelData();
    }
    private void ReadPixelData() {
        List<StreamSegment2> fragments = null;

        var imageInfo = ImageInfo;
        CompressorDescriptor transferSyntax = imageInfo.TransferSyntax;
        if (transferSyntax.CompressorType == default)
        {
            throw new System.NotSupportedException();
        }
        List<StreamSegment2> all = imageInfo.PixelDataFragments.Fragments;
        fragments = all;
        // Several frames with several fragments pass; only one frame spread over more than one
        // fragment throws, for example NumberOfFrames 1 with 3 fragments.
        if (imageInfo.NumberOfFrames == 1 && fragments.Count > 1) {
            throw new System.NotImplementedException();
        }

        int i;
        var p = new List<PageInfo>(fragments.Count);

        for (i = 0; i < fragments.Count; i++)
        {
            StreamSegment2 fragment = fragments[i];
            // Fragments failing IsWithinBounds are skipped, so pagesInfo can be shorter than the
            // fragment list.
            if (fragment.IsWithinBounds())
            {
                p.Add(new PageInfo()
                {
                    Offset = fragment.GetOffset(),
                    Length = fragment.GetLength()
                });
            }
        }

        // An empty result, from no fragments or none in bounds, raises DicomImageException.
        if (p.Count == 0)
            throw new DicomImageException(StringDecoder.DecodeString(312514584));

        this.pagesInfo = p.ToArray();
    }
    #endregion
}
