/*
 * Writes an attribute entity as group-code/value pairs. The base class writes the common entity
 * fields first. Then come two subclass sections: one for text geometry and style, one for the tag,
 * flags and alignment. An attached multi-line text is handed to its own writer at the end. Fields
 * holding NaN or -32768 count as unset and are skipped, and the extrusion vector is written only
 * when it differs from (0, 0, 1).
 */
using System.Text;
using ZenviNor.FileFormats.Cad;

internal sealed class CadAttribWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib attrib = (ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib)entity;
		// The cast runs before the base call, so a non-attribute entity throws
		// InvalidCastException before any base field reaches the writer.
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319441));
		// NaN means "not set" for the double fields: fnzp = NaN skips code 39 entirely, while 0.0
		// is still written.
		if (!double.IsNaN(attrib.fnzp))
		{
			writer.WriteAttribute(CadEntityAttribute.Cad039, attrib.fnzp, false);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, attrib.TextStartPoint);
		writer.WriteAttribute(CadEntityAttribute.Cad040, attrib.TextHeight, false);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad001, attrib.DefaultText);
		if (!double.IsNaN(attrib.fnzn))
		{
			writer.WriteAttribute(CadEntityAttribute.Cad050, attrib.fnzn, false);
		}
		if (!double.IsNaN(attrib.fnzr))
		{
			writer.WriteAttribute(CadEntityAttribute.Cad041, attrib.fnzr, false);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad051, attrib.TextSubClassAttribute51);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad007, attrib.fnzk);
		// -32768 (short.MinValue) marks an unset short here and in the later checks for codes 72,
		// 73 and 74.
		if (-32768 != attrib.fnzh)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad071, attrib.fnzh);
		}
		if (-32768 != attrib.fnzi)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad072, attrib.fnzi);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, attrib.AttribAlignmentPoint);
		// Codes 50 and 41 appear again after this marker, so a value's position relative to it
		// decides which field it belongs to; keep this order.
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319470));
		// Code 280 always gets a constant 0 here, apart from LockPositionFlag, which reuses code
		// 280 near the end.
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad280, new short?(0));
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad002, attrib.DefinitionTagString);
		writer.WriteAttribute(CadEntityAttribute.Cad070, attrib.AttributeFlags);
		if (-32768 != attrib.fnzg)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad073, attrib.fnzg);
		}
		if (!double.IsNaN(attrib.fnzo))
		{
			writer.WriteAttribute(CadEntityAttribute.Cad050, attrib.fnzo, false);
		}
		if (!double.IsNaN(attrib.fnzs))
		{
			writer.WriteAttribute(CadEntityAttribute.Cad041, attrib.fnzs, false);
		}
		if (!double.IsNaN(attrib.fnzq))
		{
			writer.WriteAttribute(CadEntityAttribute.Cad051, attrib.fnzq, false);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad041, attrib.fnzm);
		if (-32768 != attrib.fnzj)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad074, attrib.fnzj);
		}
		if (attrib.ExtrusionDirection.X != 0 || attrib.ExtrusionDirection.Y != 0 || attrib.ExtrusionDirection.Z != 1)
		{
			writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, attrib.ExtrusionDirection);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad280, attrib.LockPositionFlag);
		// The nested multi-line text goes after every attribute code and shares the same writer.
		if (attrib.MultiText != null)
		{
			new MTextEntityWriter().WriteEntity(attrib.MultiText, writer);
		}
	}
}
