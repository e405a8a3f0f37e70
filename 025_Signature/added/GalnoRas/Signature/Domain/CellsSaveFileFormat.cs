namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Formats a spreadsheet document is saved in.
    /// </summary>
    public enum CellsSaveFileFormat
    {
        Default,
        Xlsx,
        Xlsm,
        Xlsb,
        Xltx,
        Xltm,
        Xlam,
        Excel97To2003,
        CSV,
        ODS,
        Dif,
        Pdf,
        XPS,
        SVG,
        TIFF
    }
}
