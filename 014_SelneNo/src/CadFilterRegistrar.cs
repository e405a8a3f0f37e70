/// <summary>
/// Sets up a filter-data object by setting its style reference and registering seven columns, one
/// for each listed group code, all with the same decoded string.
/// </summary>
[Tag]
internal sealed class CadFilterRegistrar : EntityWithChildren
{
    public CadFilterRegistrar()
    {
        // The object type is set before any columns are registered.
        SetStyleRef(ObjectType.ACAMGFILTERDAT);
        // Each call passes this object and the same decoded string; only the group code changes.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject)this, StringDecoder.DecodeString(312961580));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, (DxfObject)this, StringDecoder.DecodeString(312961580));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, (DxfObject)this, StringDecoder.DecodeString(312961580));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, (DxfObject)this, StringDecoder.DecodeString(312961580));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad004, (DxfObject)this, StringDecoder.DecodeString(312961580));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad005, (DxfObject)this, StringDecoder.DecodeString(312961580));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, (DxfObject)this, StringDecoder.DecodeString(312961580));
    }
}
