/// <summary>
/// Container record stamped with the schema kind at construction; visitors are routed to
/// VisitAcdsSchema.
/// </summary>
[Tag]
internal sealed class AcdsSchemaObject : ObjectContainer
{
    public AcdsSchemaObject()
    {
        TypeName = AcdsRecordKind.ACDSSCHEMA;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitAcdsSchema(this);
    }
}
