/*
 * Writes a rotated dimension entity. It emits the base common fields, a group-100 marker, the
 * aligned-dimension fields, the rotation angle, the optional extension-line angle and a second
 * group-100 marker, in that order.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad;

internal sealed class RotatedDimensionWriter : DimensionEntryWriter
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		// Throws InvalidCastException if the entity is not a CadRotatedDimension.
		CadRotatedDimension dimension = (CadRotatedDimension)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923319377));
		new DimensionEntityWriter().WriteAlignedDimension(dimension, writer);
		writer.WriteAttribute(CadEntityAttribute.Cad050, dimension.RotationAngle, false);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad052, dimension.ExtensionLineAngle);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318324));
	}
}
