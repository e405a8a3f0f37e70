/*
 * Supplies a fixed list of fourteen TIFF tags through ITagListProvider. The tags cover image
 * dimensions, compression, photometric interpretation, sample layout, strip layout, the color map
 * and resolution. GetTags hands out the same array instance on every call instead of a copy.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal class TiffRequiredTags : ITagListProvider
{
    private TiffTags[] requiredTags = {
                                          TiffTags.ImageWidth, 
                                          TiffTags.ImageLength, 
                                          TiffTags.Compression,
                                          TiffTags.Photometric,
                                          TiffTags.BitsPerSample,
                                          TiffTags.SamplesPerPixel,
                                          TiffTags.ExtraSamples,
                                          TiffTags.RowsPerStrip,
                                          TiffTags.ColorMap,
                                          TiffTags.StripOffsets,
                                          TiffTags.StripByteCounts,
                                          TiffTags.ResolutionUnit,
                                          TiffTags.Xresolution,
                                          TiffTags.Yresolution,
                                      };
    /// <summary>
    /// An array seen through IList is fixed size, so Add or Remove on the result throws
    /// NotSupportedException. Assigning an element, however, changes the list this instance returns
    /// from then on.
    /// </summary>
    public IList<TiffTags> GetTags()
    {
        return requiredTags;
    }       
}
