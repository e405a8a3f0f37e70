/*
 * Nests a serializable TagPredicates holder with one shared instance, two static FilterPredicate
 * fields and two tests that match a TIFF data entry by TagId, Photometric or ColorMap.
 */
using System;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class TiffTagFilter : TiffSampleFilter
{
    [Serializable]
    private sealed class TagPredicates
    {
        public static FilterPredicate<TiffDataType> PhotometricMatcher;

        public static FilterPredicate<TiffDataType> ColorMapMatcher;

        public static readonly TagPredicates Instance = new TagPredicates();

        internal bool IsPhotometric(TiffDataType x)
        {
            return x.TagId == TiffTags.Photometric;
        }

        internal bool IsColorMap(TiffDataType x)
        {
            return x.TagId == TiffTags.ColorMap;
        }
    }
}
