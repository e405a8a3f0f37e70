/*
 * Construction registers this instance with CadAttributeFactory under four attribute values, each
 * paired with the same string-table text.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal class CadEntityRegistrar2 : CadSymbolTableEntry
{
	public CadEntityRegistrar2()
	{
		CadAttributeFactory.Register(CadEntityAttribute.Cad091, this, StringTable.GetString(1522675713));
		CadAttributeFactory.Register(CadEntityAttribute.Cad092, this, StringTable.GetString(1522675713));
		CadAttributeFactory.Register(CadEntityAttribute.Cad280, this, StringTable.GetString(1522675713));
		CadAttributeFactory.Register(CadEntityAttribute.Cad093, this, StringTable.GetString(1522675713));
	}
}
