/// <summary>
/// Writes a PDF marked-content reference: between the writer calls caww and cawx it emits /Type
/// /MCR, the page reference as /Pg and the id as /MCID. The FontStream overload writes nothing.
/// </summary>
internal sealed class MarkedContentTag : ContextHolder2
{
    private readonly string pageReference;
    private readonly int markedContentId;

    public MarkedContentTag(int markedContentId, string pageReference)
    {
        this.markedContentId = markedContentId;
        this.pageReference = pageReference;
    }

    public override void Apply(PdfWriter writer)
    {
        writer.caww();
        writer.cawu("/Type", "/MCR");
        writer.cawu("/Pg", pageReference);
        writer.caws("/MCID", markedContentId);
        writer.cawx();
    }

    public override void Apply(FontStream stream)
    {
    }
}
