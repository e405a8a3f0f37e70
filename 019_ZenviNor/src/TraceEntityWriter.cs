/*
 * Writes a trace entity as a subclass marker, its four corner points, its thickness and its
 * extrusion direction, after the fields common to all entities.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TraceEntityWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        // The cast runs before anything is written, so an entity that is not a trace throws
        // InvalidCastException with no output.
        CadTrace trace = (CadTrace)entity;
        base.WriteCommonFields(entity, writer);
        // Code 100 carries the subclass marker string taken from the resources.
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318385));
        // The corners go out in order, first to fourth, each as three attribute codes with one
        // point.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, trace.FirstPoint);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, trace.SecondPoint);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, trace.ThirdPoint);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad013, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad023, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad033, trace.FourthPoint);
        // A NaN thickness means none is set, so the thickness attribute is left out.
        if (!double.IsNaN(trace.ThicknessValue))
        {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad039, trace.ThicknessValue, false);
        }
        // The extrusion uses WriteOptionalAttribute rather than WriteAttribute, unlike the corner
        // points.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad210, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad220, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad230, trace.ExtrusionDirection);
    }
}
