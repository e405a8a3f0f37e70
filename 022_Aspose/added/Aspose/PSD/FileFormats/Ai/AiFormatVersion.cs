namespace Aspose.PSD.FileFormats.Ai
{
    /// <summary>
    /// The versions of the AI format.
    /// </summary>
    public enum AiFormatVersion
    {
        Pdf14 = 1,
        Pdf15,
        Pdf16,
        Pdf17,
        PsAdobe20,
        PsAdobe30,
        PsAdobeEpsf,
        Version1
    }
}
