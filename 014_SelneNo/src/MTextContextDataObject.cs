/// <summary>
/// Declares a class definition that first sets its object type. It then creates and registers
/// thirteen columns, all under the same decoded key, for group codes 340, 70, 10/20/30, 11/21/31,
/// 40 to 43 and 71, in that order, with this object passed as the owner of each.
/// </summary>
[Tag]
internal sealed class MTextContextDataObject : ClassDefinitionBase
{
	public MTextContextDataObject()
	{
		bqkc(ObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS);
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad010, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad020, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad030, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad011, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad021, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad031, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312964952));
		ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312964952));
	}
}
