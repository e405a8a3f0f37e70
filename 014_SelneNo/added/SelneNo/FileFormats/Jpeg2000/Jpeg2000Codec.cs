namespace SelneNo.FileFormats.Jpeg2000
{
    /// <summary>
    /// The JPEG 2000 container: a raw codestream (J2K), the JP2 file format or the JPIP stream (JPT).
    /// </summary>
    public enum Jpeg2000Codec
    {
        J2K,
        Jp2,
        Jpt
    }
}
