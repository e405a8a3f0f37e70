/*
 * Writes a point entity as attribute codes: the common entity fields first, then a subclass marker
 * under code 100, the location, the optional extrusion direction and two values that are written
 * only when set.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadPointWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        CadPoint point = (CadPoint)entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318601));
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, point.PointLocation);
        // A NaN in fomz or fpyc means that value is left out of the output entirely.
        if (!double.IsNaN(point.fomz))
        {
            writer.WriteAttribute(CadEntityAttribute.Cad039, point.fomz, false);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, point.ExtrusionDirection);
        if (!double.IsNaN(point.fpyc))
        {
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad050, point.fpyc);
        }
    }
}
