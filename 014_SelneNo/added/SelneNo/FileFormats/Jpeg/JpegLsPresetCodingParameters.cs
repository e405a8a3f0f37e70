namespace SelneNo.FileFormats.Jpeg
{
    /// <summary>
    /// The JPEG-LS preset coding parameters (the LSE marker's maximum sample value, three thresholds and reset value).
    /// </summary>
    public class JpegLsPresetCodingParameters
    {
        public int MaximumSampleValue { get; set; }

        public int Threshold1 { get; set; }

        public int Threshold2 { get; set; }

        public int Threshold3 { get; set; }

        public int ResetValue { get; set; }
    }
}
