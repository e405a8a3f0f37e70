/*
 * Writes an aligned dimension entity in three steps. The inherited common fields come first, then
 * a marker string under attribute code 100. Last come the two definition points, each written as
 * three coordinate attributes.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class DimensionEntityWriter : DimensionEntryWriter
{
    protected override void WriteCommonFields(CadEntityBase parentEntity, CadFileWriter writer)
    {
        base.WriteCommonFields(parentEntity, writer);

        writer.WriteAttribute(100, ResourceStrings2.GetString(-923319377));
        // The cast throws InvalidCastException when the entity is not a CadAlignedDimension.
        WriteAlignedDimension((CadAlignedDimension)parentEntity, writer);
    }

    internal void WriteAlignedDimension(CadAlignedDimension alignedDimension, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, alignedDimension.DefinitionPoint1);
        writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034, alignedDimension.DefinitionPoint2);
    }

}
