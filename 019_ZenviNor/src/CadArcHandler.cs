/*
 * Writes an arc entity. It first emits everything the circle writer emits, then a subclass marker
 * under code 100, the start and end angles, and the extrusion direction through the optional
 * triple writer.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <internal/>
internal sealed class CadArcHandler : CadCircleHandler
{
    protected override void WriteArcData(CadEntityBase objectToWrite, CadFileWriter writer)
    {
        CadArc arc = (CadArc)objectToWrite;
        base.WriteArcData(objectToWrite, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923319395));
        writer.WriteAttribute(CadEntityAttribute.Cad050, arc.StartAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad051, arc.EndAngle, false);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, arc.ArcExtrusionDirection);
    }
}
