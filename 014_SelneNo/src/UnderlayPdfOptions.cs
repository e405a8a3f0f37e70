/// <summary>
/// Underlay entity that passes the PDF underlay entity type to axab when constructed.
/// </summary>
[Tag]
internal sealed class UnderlayPdfOptions : DgnUnderlayBase
{
    public UnderlayPdfOptions()
    {
        axab(DxfEntityType.PDFUNDERLAY);
    }
}
