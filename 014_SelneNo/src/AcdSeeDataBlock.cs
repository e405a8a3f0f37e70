/// <summary>
/// Represents an ACDSDATA object.
/// </summary>
[TagAttribute]
internal sealed class AcdSeeDataBlock : ObjectContainer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AcdSeeDataBlock"/> class.
    /// </summary>
    public AcdSeeDataBlock()
    {
        this.TypeName = AcdsRecordKind.ACDSDATA;
    }

    internal override void Accept(RecordVisitor context)
    {
        RecordVisitor iEntityAcceptable = context;
        iEntityAcceptable.VisitAcdSeeData(this);
    }
}
