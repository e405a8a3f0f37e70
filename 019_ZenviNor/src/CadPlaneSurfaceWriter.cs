/// <summary>
/// Writes a plane surface entity. After the base class writes the shared fields, the surface block
/// follows: a group-code-100 marker, an optional modeler format version, the proprietary data, a
/// second 100 marker, and then the U and V isoline counts.
/// </summary>
internal class CadPlaneSurfaceWriter : ProprietaryDataWriter {
    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer) {
        base.WriteCommonFields(entity, writer);
        WriteSurfaceData((ZenviNor.FileFormats.Cad.CadObjects.CadPlaneSurface)entity, writer);
    }

    internal void WriteSurfaceData(ZenviNor.FileFormats.Cad.CadObjects.CadPlaneSurface surface, CadFileWriter writer) {
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923319713));
        // A zero version is left out entirely, so a reader finds no Cad070 attribute in that case.
        if (surface.ModelerFormatVersion != 0) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, surface.ModelerFormatVersion);
        }
        WriteProprietaryData(surface, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318567));
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071, surface.CountIsolinesU);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad072, surface.CountIsolinesV);
    }
}
