/*
 * Writes a tolerance entity in a fixed order. The base common fields come first, then group code
 * 100 with a resource subclass string. Next come the dimension style name, the insertion point and
 * the tolerance text, then the extrusion direction through WriteOptionalAttribute, and last the
 * direction vector.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ToleranceEntityWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		CadTolerance cadTolerance = (CadTolerance)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318439));
		writer.WriteAttribute(CadEntityAttribute.Cad003, cadTolerance.DimensionStyleName);
		writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadTolerance.InsertionPoint);
		writer.WriteAttribute(CadEntityAttribute.Cad001, cadTolerance.ToleranceString);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadTolerance.ExtrusionDirection);
		writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadTolerance.DirectionVector);
	}
}
