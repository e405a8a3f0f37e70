/*
 * Writes a section settings object. After the base writer's fields come the section type and
 * generation settings number as optional attributes. These are followed by a type-settings block
 * that contains a geometry-settings block, and each block is opened and closed by marker
 * attributes. Codes such as Cad090, Cad091, Cad001, Cad002 and Cad003 occur more than once, so a
 * value's meaning depends on its position in this sequence.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Section;

internal sealed class SectionSerializer2 : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923316081);
    }

    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        base.WriteSubclassData(obj, writer);
        CadSectionSettings cadSectionSettings = (CadSectionSettings)obj;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad090, cadSectionSettings.SectionType);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad091, cadSectionSettings.GenerationSettingsNumber);
        // The nested settings objects are dereferenced directly, so a null SectionTypeSettings or
        // SectionGeometrySettings throws NullReferenceException.
        CadSectionTypeSettings sectionTypeSettings = cadSectionSettings.SectionTypeSettings;
        writer.WriteAttribute(CadEntityAttribute.Cad001, sectionTypeSettings.SectionTypeSettingsMarker);
        writer.WriteAttribute(CadEntityAttribute.Cad090, sectionTypeSettings.SectionType);
        writer.WriteAttribute(CadEntityAttribute.Cad091, sectionTypeSettings.GenerationOptionFlag);
        writer.WriteAttribute(CadEntityAttribute.Cad092, sectionTypeSettings.SourceObjectsNumber);
        // Writes one Cad330 attribute per soft pointer id, in list order, and nothing for an empty
        // list. The SourceObjectsNumber written just before is taken as stored, not counted from
        // this list.
        foreach (string item in sectionTypeSettings.SoftPointerIds)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad330, item);
        }

        writer.WriteAttribute(CadEntityAttribute.Cad331, sectionTypeSettings.DestinationBlockObjectHandle);
        // The file name reuses Cad001, the same code as the opening marker, and only its position
        // tells them apart.
        writer.WriteAttribute(CadEntityAttribute.Cad001, sectionTypeSettings.DestinationFileName);
        writer.WriteAttribute(CadEntityAttribute.Cad093, sectionTypeSettings.GenerationSettingsNumber);
        writer.WriteAttribute(CadEntityAttribute.Cad002, sectionTypeSettings.SectionGeometrySettingsDataMarker);
        CadSectionGeometrySettings sectionGeometrySettings = sectionTypeSettings.SectionGeometrySettings;
        // The geometry block reuses Cad090 to Cad092, already used by the type settings, for its
        // own section type, geometry count and flags.
        writer.WriteAttribute(CadEntityAttribute.Cad090, sectionGeometrySettings.SectionType);
        writer.WriteAttribute(CadEntityAttribute.Cad091, sectionGeometrySettings.GeometryCount);
        writer.WriteAttribute(CadEntityAttribute.Cad092, sectionGeometrySettings.Bitflags);
        writer.WriteAttribute(CadEntityAttribute.Cad063, sectionGeometrySettings.ColorData);
        writer.WriteAttribute(CadEntityAttribute.Cad008, sectionGeometrySettings.LayerName);
        writer.WriteAttribute(CadEntityAttribute.Cad006, sectionGeometrySettings.LinetypeName);
        // The scale, angle and spacing writes here all pass false as the writer's extra argument.
        writer.WriteAttribute(CadEntityAttribute.Cad040, sectionGeometrySettings.LinetypeScale, false);
        writer.WriteAttribute(CadEntityAttribute.Cad001, sectionGeometrySettings.PlotstyleName);
        writer.WriteAttribute(CadEntityAttribute.Cad370, sectionGeometrySettings.LineWeight);
        writer.WriteAttribute(CadEntityAttribute.Cad070, sectionGeometrySettings.FaceTransparency);
        writer.WriteAttribute(CadEntityAttribute.Cad071, sectionGeometrySettings.EdgeTransparency);
        writer.WriteAttribute(CadEntityAttribute.Cad072, sectionGeometrySettings.HatchPatternType);
        writer.WriteAttribute(CadEntityAttribute.Cad002, sectionGeometrySettings.HatchPatternName);
        writer.WriteAttribute(CadEntityAttribute.Cad041, sectionGeometrySettings.HatchAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad042, sectionGeometrySettings.HatchScale, false);
        writer.WriteAttribute(CadEntityAttribute.Cad043, sectionGeometrySettings.HatchSpacing, false);
        // Both end markers use Cad003; the geometry block is closed first, then the type-settings
        // block.
        writer.WriteAttribute(CadEntityAttribute.Cad003, sectionGeometrySettings.SectionGeometrySettingsEndDataMarker);
        writer.WriteAttribute(CadEntityAttribute.Cad003, sectionTypeSettings.SectionTypeSettingsEndMarker);
    }
}
