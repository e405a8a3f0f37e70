/// <summary>
/// Writes a body entity: the base common fields first, then a code 100 resource string, the modeler
/// format number under Cad070, and finally the body's proprietary data.
/// </summary>
internal sealed class BodyEntityWriter : ProprietaryDataWriter
{
	protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		ZenviNor.FileFormats.Cad.CadObjects.CadBody cadBody = (ZenviNor.FileFormats.Cad.CadObjects.CadBody)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319713));
		writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, cadBody.ModelerFormatNumber);
		WriteProprietaryData(cadBody, writer);
	}
}
