namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Formats a presentation is saved in.
    /// </summary>
    public enum SlidesSaveFileFormat
    {
        Default,
        Ppt,
        Pptx,
        Pptm,
        Pps,
        Ppsx,
        Ppsm,
        Potx,
        Potm,
        Odp,
        Otp,
        Pdf,
        Xps,
        Tiff,
        Html
    }
}
