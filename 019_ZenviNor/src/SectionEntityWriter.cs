/*
 * Writes a section entity after the shared common fields, in a fixed order: state, flags, name,
 * vertical direction, heights and indicator settings, then two counted point lists and a closing
 * handle.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SectionEntityWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        // The cast comes before the base call, so an entity that is not a CadSection throws before
        // anything is written.
        CadSection section = (CadSection)entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318367));
        writer.WriteAttribute(CadEntityAttribute.Cad090, section.SectionState);
        writer.WriteAttribute(CadEntityAttribute.Cad091, section.SectionFlags);
        writer.WriteAttribute(CadEntityAttribute.Cad001, section.Name);
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, section.VerticalDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad040, section.TopHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad041, section.BottomHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad070, section.IndicatorTransparency);
        writer.WriteAttribute(CadEntityAttribute.Cad063, section.IndicatorColor63);
        writer.WriteAttribute(CadEntityAttribute.Cad411, section.IndicatorColor411);
        // The count is taken from VerticesNumber, not from the list. It must match Vertices so
        // that a reader expects the right number of following points.
        writer.WriteAttribute(CadEntityAttribute.Cad092, section.VerticesNumber);
        foreach (Cad3DPoint item in section.Vertices)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, item);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad093, section.BackLineVerticesNumber);
        foreach (Cad3DPoint item in section.BackLineVertices)
        {
            // Back-line points use WriteOptionalAttribute under codes 12, 22 and 32, while the
            // main vertices above are always written.
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, item);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad360, section.GeometrySettingsObjectHandle);
    }
}
