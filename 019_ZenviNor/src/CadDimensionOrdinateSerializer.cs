/*
 * Writes an ordinate dimension. After the shared dimension fields from the base writer, it emits a
 * subclass marker under group 100 and the two definition points as 13/23/33 and 14/24/34
 * coordinate triples.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadDimensionOrdinateSerializer : DimensionEntryWriter
{
	protected override void WriteCommonFields(CadEntityBase tileTableEntity, CadFileWriter result)
	{
		CadDimensionOrdinate obj = (CadDimensionOrdinate)tileTableEntity;
		base.WriteCommonFields(tileTableEntity, result);
		result.WriteAttribute(100, ResourceStrings2.GetString(-923319079));
		result.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, obj.Definition13);
		result.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034, obj.Definition14);
	}
}
