/// <summary>
/// Container whose type name is the ACDS record kind; visitors reach it through VisitRecord09.
/// </summary>
[TagAttribute]
internal sealed class AcdsRecordItem : ObjectContainer
{
    public AcdsRecordItem()
    {
        base.TypeName = AcdsRecordKind.ACDSRECORD;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord09(this);
    }
}
