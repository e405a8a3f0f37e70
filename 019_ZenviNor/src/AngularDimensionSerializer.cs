/*
 * Writes a two-line angular dimension entity. The base writer emits the shared dimension fields
 * first. Then a subclass marker from the resource table goes out under group code 100, followed by
 * four definition points, each under its own trio of coordinate codes.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AngularDimensionSerializer : DimensionEntryWriter
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        // The cast throws InvalidCastException for any other entity type.
        Cad2LineAngularDimension dimension = (Cad2LineAngularDimension)entity;

        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923319653));
        writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, dimension.DefinitionPoint1);
        writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034, dimension.DefinitionPoint2);
        writer.WriteAttribute(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035, dimension.RadiusDefinitionPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036, dimension.AngularArcDefinitionPoint);
    }
}
