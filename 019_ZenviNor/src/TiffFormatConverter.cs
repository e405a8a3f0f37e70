/*
 * Builds a TIFF sample filter whose compression options request uncompressed RGB. A helper copies
 * a BitsPerSample value from the given tags into those options.
 */
using ZenviNor.FileFormats.Tiff.Enums;

    internal sealed class TiffFormatConverter : TiffSampleFilter
    {
        private static ushort[] defaultBitsPerSample;

        public TiffFormatConverter(RasterCanvas flipType, TiffImageOptions tags, ZenviNor.Rectangle rectangle)
            : base(flipType, tags, rectangle)
        {
            SetCompressionOptions(new TiffImageOptions(TiffExpectedFormat.TiffNoCompressionRgb));
        }

        private TiffImageOptions CreateOptionsWithBitsPerSample(TiffImageOptions tags)
        {
            var newValues = defaultBitsPerSample;
            // When the tag is present, its values replace the static default array.
            if (tags.HasTag(TiffTags.BitsPerSample))
            {
                newValues = tags.GetBitsPerSample();
            }

            TiffImageOptions newTiffTags = GetCompressionOptions();
            newTiffTags.SetBitsPerSample(newValues);
            return newTiffTags;
        }
    }
