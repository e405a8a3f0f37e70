/*
 * Declares fields for offsets, byte counts, extra values, image size, sample layout, rows per
 * strip and data types, and assigns none of them here. The constructor forwards its four arguments
 * to TiffImageDataBase.
 */
#pragma warning disable 0169
#pragma warning disable 0649
internal sealed class TiffImageData : TiffImageDataBase
{
    private long dataOffset;
    private long[] offsets;
    private long[] byteCounts;
    private long[] extraValues;
    private int width;
    private int height;
    private int bitsPerSample;
    private int samplesPerPixel;
    private int rowsPerStrip;
    private Aspose.PSD.FileFormats.Tiff.TiffDataType[] dataTypes;

    public TiffImageData(Aspose.PSD.ImageOptions.TiffOptions options, int imageWidth, int imageHeight, Aspose.PSD.LoadOptions loadOptions)
        : base(options, imageWidth, imageHeight, loadOptions) { }
}
#pragma warning restore 0169
#pragma warning restore 0649
