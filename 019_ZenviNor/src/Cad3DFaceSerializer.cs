/*
 * Writes a four-cornered face entity: the base fields, a marker string, each corner as three
 * coordinate attributes, then an edge visibility value.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class Cad3DFaceSerializer : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		Cad3DFace cad3DFace = (Cad3DFace)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319685));
		writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cad3DFace.FirstCorner);
		writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cad3DFace.SecondCorner);
		writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, cad3DFace.ThirdCorner);
		writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, cad3DFace.FourthCorner);
		// EdgesVisible is written only when foep differs from -32768; with that value the
		// attribute is left out.
		if (cad3DFace.foep != -32768)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad070, cad3DFace.EdgesVisible);
		}
	}

	protected override string GetEntityTypeName(CadEntityBase entity, CadFileWriter writer)
	{
		// Returns a fixed name from the string table, whatever the entity.
		return ResourceStrings2.GetString(-923319732);
	}
}
