/*
 * Writes a line entity after the base fields: a code-100 marker, the optional gkam and gkan
 * values, thickness, the first and second points as three-code triples, and the extrusion
 * direction only through the optional writer.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LineWriter2 : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		CadLine line = (CadLine)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318845));
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, line.gkam);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, line.gkan);
		writer.WriteAttribute(CadEntityAttribute.Cad039, line.Thickness, false);
		writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, line.FirstPoint);
		writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, line.SecondPoint);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, line.ExtrusionDirection);
	}
}
