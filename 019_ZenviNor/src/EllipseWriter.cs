/*
 * Writes an ellipse's fields after the base entity fields: a code-100 marker from a resource
 * string, the optional gjys and gjyt values, the centre and major-axis end point as three-code
 * triples, optional extrusion direction, then axis ratio and start and end angles.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class EllipseWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		CadEllipse ellipse = (CadEllipse)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319107));
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, ellipse.gjys);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, ellipse.gjyt);
		writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, ellipse.CenterPoint);
		writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, ellipse.MajorEndPoint);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, ellipse.ExtrusionDirection);
		writer.WriteAttribute(CadEntityAttribute.Cad040, ellipse.AxisRatio, false);
		writer.WriteAttribute(CadEntityAttribute.Cad041, ellipse.StartAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad042, ellipse.EndAngle, false);
	}
}
