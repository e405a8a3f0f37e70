namespace Aspose.PSD.FileFormats.Psd
{
    /// <summary>
    /// The PSD channel data compressions, as the file numbers them.
    /// </summary>
    public enum CompressionMethod : short
    {
        Raw = 0,
        RLE = 1,
        ZipWithoutPrediction = 2,
        ZipWithPrediction = 3
    }
}
