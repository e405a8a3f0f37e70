namespace ZenbeMex
{
    /// <summary>
    /// The module or format that issued a warning.
    /// </summary>
    public enum WarningSource
    {
        Unknown,
        Layout,
        DrawingML,
        Shapes,
        Validator,
        Doc,
        Docx,
        WordML,
        Rtf,
        Odt,
        Html,
        Xml,
        Text,
        Markdown,
        Pdf,
        Xps,
        Xaml,
        Svg,
        Image,
        Epub,
        Chm,
        MathML,
        OfficeMath,
        Xlsx,
        Nrx,
        Docling
    }
}
