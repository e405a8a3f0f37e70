namespace SelneNo.FileFormats.Jpeg
{
    /// <summary>
    /// How JPEG-LS components are interleaved in a scan; the numbers are those of the scan header byte it is read from.
    /// </summary>
    public enum JpegLsInterleaveMode
    {
        None = 0,
        Line = 1,
        Sample = 2
    }
}
