/*
 * Writes a revolved-surface entity as group-coded attributes. The plane-surface base fields come
 * first, then a subclass marker under code 100, then the revolve-specific values in a fixed order.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RevolvedSurfaceWriter : CadPlaneSurfaceWriter
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		CadRevolvedSurface cadRevolvedSurface = (CadRevolvedSurface)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318282));
		writer.WriteAttribute(CadEntityAttribute.Cad090, cadRevolvedSurface.IdOfRevolveEntity);
		// Code 90 appears twice, first for the id and then for the binary size, so only their
		// order tells them apart.
		writer.WriteAttribute(CadEntityAttribute.Cad090, cadRevolvedSurface.BinaryDataSize);
		writer.WriteBinary(cadRevolvedSurface.RevolvedSurfaceBinaryData, CadEntityAttribute.Cad310);
		// The point and the vector each take three codes, one per coordinate.
		writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadRevolvedSurface.AxisPoint);
		writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadRevolvedSurface.AxisVector);
		writer.WriteAttribute(CadEntityAttribute.Cad040, cadRevolvedSurface.RevolveAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad041, cadRevolvedSurface.StartAngle, false);
		double[] matrix = cadRevolvedSurface.TransformMatrix;
		// Every matrix element is written under the same code 42, in array order. Nothing but
		// position distinguishes the elements, so the order must not change.
		foreach (double value in matrix)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad042, value, false);
		}
		writer.WriteAttribute(CadEntityAttribute.Cad043, cadRevolvedSurface.DraftAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad044, cadRevolvedSurface.StartDraftDistance, false);
		writer.WriteAttribute(CadEntityAttribute.Cad045, cadRevolvedSurface.EndDraftDistance, false);
		writer.WriteAttribute(CadEntityAttribute.Cad046, cadRevolvedSurface.TwistAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad290, cadRevolvedSurface.SolidFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad291, cadRevolvedSurface.CloseToAxisFlag);
	}
}
