/*
 * Writes a leader entity by first emitting the base class's common fields, then the leader's own
 * group-coded attributes in a fixed order. That order is: a code-100 marker, the style and flag
 * values, the text size, the vertex count with one point per coordinate, the color and annotation
 * reference, and finally four vectors.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadLeaderWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		CadLeader cadLeader = (CadLeader)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318812));
		writer.WriteAttribute(CadEntityAttribute.Cad003, cadLeader.StyleType);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad071, cadLeader.ArrowHeadFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad072, cadLeader.PathType);
		// A CreationFlag equal to short.MinValue is treated as absent, so code 73 is skipped
		// entirely rather than written.
		if (short.MinValue != cadLeader.CreationFlag)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad073, cadLeader.CreationFlag);
		}
		writer.WriteAttribute(CadEntityAttribute.Cad074, cadLeader.HookLineCreationFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad075, cadLeader.HookLineFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad040, cadLeader.TextHeight, false);
		writer.WriteAttribute(CadEntityAttribute.Cad041, cadLeader.TextWidth, false);
		// The count is taken from VerticesCount, while the loop below writes one 10/20/30 point
		// for each element of Coordinates.
		writer.WriteAttribute(CadEntityAttribute.Cad076, cadLeader.VerticesCount);
		Cad3DPoint[] coordinates = cadLeader.Coordinates;
		foreach (Cad3DPoint cad3DPoint in coordinates)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cad3DPoint);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad077, cadLeader.LeaderColor);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad340, cadLeader.AssociatedAnnotation);
		writer.WriteAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadLeader.NormalVector);
		writer.WriteAttribute(CadEntityAttribute.Cad211, CadEntityAttribute.Cad221, CadEntityAttribute.Cad231, cadLeader.HorizontalDirection);
		writer.WriteAttribute(CadEntityAttribute.Cad212, CadEntityAttribute.Cad222, CadEntityAttribute.Cad232, cadLeader.LastLeaderVertex);
		writer.WriteAttribute(CadEntityAttribute.Cad213, CadEntityAttribute.Cad223, CadEntityAttribute.Cad233, cadLeader.AnnotationPlacementPointOffset);
	}
}
