/*
 * Writes a swept surface after the plane-surface base fields: a code-100 marker, then entity ids
 * and two binary blocks, each preceded by its size. Each element of the four transform matrices
 * goes out as its own attribute, under 40, 41, 46 or 47. Draft, twist, scale and align values,
 * alignment, flags and the twist control vector follow.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SweptSurfaceWriter : CadPlaneSurfaceWriter
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		CadSweptSurface sweptSurface = (CadSweptSurface)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318416));
		// SweptEntityId and both size fields all use code 90, so their order is the only thing
		// that tells them apart in the output.
		writer.WriteAttribute(CadEntityAttribute.Cad090, sweptSurface.SweptEntityId);
		writer.WriteAttribute(CadEntityAttribute.Cad090, sweptSurface.SweepBinaryDataSize);
		writer.WriteBinary(sweptSurface.SweepBinaryData, CadEntityAttribute.Cad310);
		writer.WriteAttribute(CadEntityAttribute.Cad091, sweptSurface.PathEntityID);
		writer.WriteAttribute(CadEntityAttribute.Cad090, sweptSurface.ProprietaryBinaryDataSize);
		writer.WriteBinary(sweptSurface.ProprietaryBinaryData, CadEntityAttribute.Cad310);
		// The number of 40 and 41 attributes equals the matrix lengths; an empty matrix writes
		// none.
		foreach (double item in sweptSurface.SweepTransformMatrix)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad040, item, false);
		}
		foreach (double item2 in sweptSurface.PathTransformMatrix)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad041, item2, false);
		}
		writer.WriteAttribute(CadEntityAttribute.Cad042, sweptSurface.DraftAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad043, sweptSurface.DraftStartDistance, false);
		writer.WriteAttribute(CadEntityAttribute.Cad044, sweptSurface.DraftEndDistance, false);
		writer.WriteAttribute(CadEntityAttribute.Cad045, sweptSurface.TwistAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad048, sweptSurface.ScaleFactor, false);
		writer.WriteAttribute(CadEntityAttribute.Cad049, sweptSurface.AlignAngle, false);
		foreach (double item3 in sweptSurface.SweepTransformMatrix2)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad046, item3, false);
		}
		foreach (double item4 in sweptSurface.PathTransformMatrix2)
		{
			writer.WriteAttribute(CadEntityAttribute.Cad047, item4, false);
		}
		writer.WriteAttribute(CadEntityAttribute.Cad290, sweptSurface.SolidFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad070, sweptSurface.SweepAlignment);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad071, sweptSurface.gkbx);
		writer.WriteAttribute(CadEntityAttribute.Cad292, sweptSurface.AlignStartFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad293, sweptSurface.BankFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad294, sweptSurface.BasePointSetFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad295, sweptSurface.SweepEntityTransformCommutedFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad296, sweptSurface.PathEntityTransformComutedFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, sweptSurface.TwistControlVector);
	}
}
