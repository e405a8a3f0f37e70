/// <summary>
/// Constant MIME type strings and integer settings; both PDF fields hold the same string.
/// </summary>
[TagAttribute]
internal sealed class LookupKeys3
{
    public static readonly string PngMimeType = "image/png";

    public static readonly string PdfMimeType = "application/pdf";

    public static readonly string PdfMimeTypeAlias = "application/pdf";

    public static readonly int MajorVersion = 26;

    public static readonly int BatchSize = 11;
}
