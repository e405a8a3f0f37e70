namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Paper size of a page; NotSet inherits the page-wide setting.
    /// </summary>
    public enum PaperSize
    {
        NotSet,
        A4,
        A3,
        Letter,
        Legal,
        Tabloid,
        p8519,
        p8521
    }
}
