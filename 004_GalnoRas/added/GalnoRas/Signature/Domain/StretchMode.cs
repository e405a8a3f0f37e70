namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How a signature is stretched over the page.
    /// </summary>
    public enum StretchMode
    {
        None,
        PageWidth,
        PageHeight,
        PageArea
    }
}
