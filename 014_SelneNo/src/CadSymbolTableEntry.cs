/*
 * Abstract base whose constructor calls CadAttributeFactory.aseg for Cad300, Cad098 and Cad099,
 * each time passing itself and the same looked-up string.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal abstract class CadSymbolTableEntry : PathListOwner
{
    public CadSymbolTableEntry()
	{
		CadAttributeFactory.aseg(CadEntityAttribute.Cad300, this, StringTable.GetString(1522675765));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad098, this, StringTable.GetString(1522675765));
		CadAttributeFactory.aseg(CadEntityAttribute.Cad099, this, StringTable.GetString(1522675765));
	}
}
