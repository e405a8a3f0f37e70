/// <summary>
/// Defines a class schema: it sets its style reference to
/// ObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS and then registers nineteen DXF group-code columns
/// on itself. Three key strings divide them: group 340 uses the first, the sixteen codes from 2
/// through 297 use the second, and 11, 21 and 31 use the third.
/// </summary>
[TagAttribute]
internal sealed class ObjectContextDataDefinition : ClassDefinitionBase
{
    public ObjectContextDataDefinition() : base()
    {
        SetStyleRef(ObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS);
        // Each returned column is discarded, so the columns are reached only through what
        // registration on this definition stores.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312964952));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad010, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad020, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad298, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad295, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad296, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad297, this, StringDecoder.DecodeString(312964978));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad011, this, StringDecoder.DecodeString(312964911));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad021, this, StringDecoder.DecodeString(312964911));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad031, this, StringDecoder.DecodeString(312964911));
    }
}
