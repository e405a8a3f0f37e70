namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Formats a word-processing document is saved in.
    /// </summary>
    public enum WordsSaveFileFormat
    {
        Default,
        None,
        Doc,
        Docx,
        Docm,
        Dot,
        Dotx,
        Dotm,
        Rtf,
        Odt,
        Ott,
        Text,
        WordML,
        Mhtml,
        Epub,
        Pdf,
        Xps,
        Ps,
        Tiff,
        Png,
        Bmp,
        Jpeg,
        Emf
    }
}
