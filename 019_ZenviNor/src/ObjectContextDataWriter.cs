/*
 * Base writer for object context data. After the inherited subclass data, it writes override flags
 * and a flag through the optional-attribute writer, then a subclass marker.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal abstract class ObjectContextDataWriter : CadObjectWriter2
{
	protected override string GetSubclassName()
	{
		return ResourceStrings2.GetString(-923312149);
	}

	protected override void WriteSubclassData(CadBaseObject cadOwned, CadFileWriter sBuf)
	{
		// Base data is written first so these attributes follow it; moving this call would reorder
		// the record.
		base.WriteSubclassData(cadOwned, sBuf);
		CadAcDbObjectContextData cadAcDbObjectContextData = (CadAcDbObjectContextData)cadOwned;
		sBuf.WriteOptionalAttribute(CadEntityAttribute.Cad070, cadAcDbObjectContextData.OverrideFlags);
		sBuf.WriteOptionalAttribute(CadEntityAttribute.Cad290, cadAcDbObjectContextData.IsFlagSet);
		sBuf.WriteAttribute(100, ResourceStrings2.GetString(-923312177));
	}
}
