/*
 * Supplies default JPEG options for DICOM output from the save options' JPEG settings, with the
 * DICOM color type mapped to a JPEG color mode.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class JpegImageOptionsProvider : RasterImageWriterBase
{
    protected override ImageOptionsBase GetDefaultOptions()
    {
        JpegOptions options = new JpegOptions(this.GetSaveOptions().Compression.Jpeg)
                                  { ColorType = DicomJpegColorMapper.ToJpegColorMode(this.GetSaveOptions().ColorType) };
        return options;
    }
}
