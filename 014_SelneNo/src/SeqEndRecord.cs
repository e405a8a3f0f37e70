/// <summary>
/// DXF SEQEND entity: construction sets that type, and writing saves the base fields and then the
/// Xdata to one container.
/// </summary>
[TagAttribute]
internal sealed class SeqEndRecord : StyledElement
{
    public SeqEndRecord()
    {
        SetMode(DxfEntityType.SEQEND);
    }

    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer container)
    {
        SaveFields(writer, container, string.Empty, false);
        writer.WriteXdata(container, XdataContainer);
    }
}
