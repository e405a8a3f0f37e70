/// <summary>
/// The kind of a stored entry (text encodings, embedded content types, layout entries).
/// </summary>
internal enum EntryKind
{
    Default,
    Indent,
    Text,
    Ascii,
    Hex,
    CodePage,
    Ccitt,
    Emz,
    Media,
    chtUnknown,
    chtText,
    chtTextTemplate,
    chtChart,
    chtFormula,
    chtFormulaTemplate,
    chtGraphics,
    chtGraphicsDrawPage,
    chtGraphicsTemplate,
    chtPresentationTemplate,
    chtWeb
}
