using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Ray DXF object writer class.
/// </summary>
internal sealed class RayEntityWriter : EntityWriterBase2
{
    /// <summary>
    /// Writes ray parameters to the DXF structure.
    /// </summary>
    /// <param name="cadEntity">Initial CAD structure.</param>
    /// <param name="writer">Output device.</param>
    protected override void WriteCommonFields(CadEntityBase cadEntity, CadFileWriter writer)
    {
        // The cast throws for any entity that is not a ray, so this writer must only be picked for
        // rays.
        var cadSpecificToEntity = (CadRay)cadEntity;

        // Common fields come first, then the subclass marker, then the start point in codes 10,
        // 20, 30 and the direction in codes 11, 21, 31.
        base.WriteCommonFields(cadEntity, writer);
        writer.WriteAttribute(100, "AcDbRay");

        writer.WriteAttribute(
            CadEntityAttribute.Cad010,
            CadEntityAttribute.Cad020,
            CadEntityAttribute.Cad030,
            cadSpecificToEntity.FirstPoint);

        writer.WriteAttribute(
            CadEntityAttribute.Cad011,
            CadEntityAttribute.Cad021,
            CadEntityAttribute.Cad031,
            cadSpecificToEntity.UnitDirectionVector);
    }
}
