/// <summary>
/// Broad document families; Undefined is not zero, so a default value means Text.
/// </summary>
internal enum DocumentKind
{
    Text,
    Slides,
    Words,
    Cells,
    Pdf,
    Imaging,
    Email,
    Note,
    Html2,
    Diagram,
    Different,
    Undefined,
    Svg
}
