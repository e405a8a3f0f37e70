/*
 * Writes a region entity's common fields in order: the base fields, a code-100 resource string,
 * the modeler format version under code 70, and then the proprietary data.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RegionWriter : ProprietaryDataWriter
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		// The cast comes first, so a non-region entity throws InvalidCastException before anything
		// is written.
		CadRegion cadRegion = (CadRegion)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319713));
		writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, cadRegion.ModelerFormatVersionNumber);
		WriteProprietaryData(cadRegion, writer);
	}
}
