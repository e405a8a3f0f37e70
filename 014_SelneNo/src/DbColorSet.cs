/// <summary>
/// Gives the entity the DBCOLOR style reference, then registers columns for group codes Cad062,
/// Cad420 and Cad430, each with the same decoded string.
/// </summary>
[TagAttribute]
internal sealed class DbColorSet : EntityWithChildren
{
    public DbColorSet()
    {
        SetStyleRef(ObjectType.DBCOLOR);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, StringDecoder.DecodeString(312963494));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad420, this, StringDecoder.DecodeString(312963494));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad430, this, StringDecoder.DecodeString(312963494));
    }
}
