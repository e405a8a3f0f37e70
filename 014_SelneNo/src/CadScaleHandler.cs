/// <summary>
/// Describes a scale object as an entity with children. The constructor binds it to the SCALE style
/// reference and registers five columns keyed by group codes, and Accept sends visitors to their
/// VisitRecord110 handler.
/// </summary>
[TagAttribute]
internal sealed class CadScaleHandler : EntityWithChildren
{
    public CadScaleHandler()
    {
        SetStyleRef(ObjectType.SCALE);
        // All five columns are registered with the same decoded string argument.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964443));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad300, this, StringDecoder.DecodeString(312964443));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, this, StringDecoder.DecodeString(312964443));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, this, StringDecoder.DecodeString(312964443));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312964443));
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord110(this);
    }
}
