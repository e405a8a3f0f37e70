/*
 * Writes the header attributes shared by polyline entities. After the base common fields, it emits
 * a subclass marker chosen by the entity's concrete type, then a fixed origin with the elevation,
 * then the optional polyline settings. Short fields holding -32768 (short.MinValue) and double
 * fields holding NaN count as unset and are left out, so callers must mark absent values that way
 * rather than with zero.
 */
#pragma warning disable

internal sealed class CadPolylineHandler : EntityWriterBase2
{
    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
    {
        // The cast throws InvalidCastException for any entity that is not a CadPolylineBase. The
        // base fields are written before the subclass marker so that they come first in the
        // output.
        ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolylineBase polyline = (ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolylineBase)entity; string subclassMarker = string.Empty; base.WriteCommonFields(entity, writer);
        // The types are tested in this order and the first match wins. An entity that matches none
        // leaves the marker empty, and code 100 is still written with the empty string.
        if (entity is ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline3D)
        {
            subclassMarker = ResourceStrings2.GetString(-923318629);
        }
        else if (entity is ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline)
        {
            subclassMarker = ResourceStrings2.GetString(-923318666);
        }
        else if (entity is ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh)
        {
            subclassMarker = ResourceStrings2.GetString(-923318719);
        }
        else if (entity is ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolygonMesh)
        {
            subclassMarker = ResourceStrings2.GetString(-923318694);
        }
        writer.WriteAttribute(100, subclassMarker);
        if (polyline.VerticesFollowFlag != -32768)
        {
            writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad066, new System.Nullable<short>(polyline.VerticesFollowFlag));
        }
        // X and Y are always written as zero; only the Z value carries the polyline's Elevation.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, 0d, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, 0d, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, polyline.Elevation, false);
        // A NaN thickness means unset and writes nothing, while a thickness of zero is still
        // written.
        if (!double.IsNaN(polyline.ThicknessValue))
        {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad039, polyline.ThicknessValue, false);
        }
        if (polyline.PolylineFlags != -32768)
        {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, polyline.PolylineFlags);
        }
        // Widths are skipped both when NaN and when zero, so a width of 0 produces no attribute.
        if (!double.IsNaN(polyline.StartWidthValue) && polyline.StartWidthValue != 0)
        {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, polyline.StartWidthValue, false);
        }
        if (!double.IsNaN(polyline.EndWidthValue) && polyline.EndWidthValue != 0)
        {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, polyline.EndWidthValue, false);
        }
        // Each mesh count and smoothing value is written only when it differs from -32768.
        if (polyline.MeshMCount != -32768)
        {
            writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071, new System.Nullable<short>(polyline.MeshMCount));
        }
        if (polyline.MeshNCount != -32768)
        {
            writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad072, new System.Nullable<short>(polyline.MeshNCount));
        }
        if (polyline.SmoothMDensity != -32768)
        {
            writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad073, new System.Nullable<short>(polyline.SmoothMDensity));
        }
        if (polyline.SmoothNDensity != -32768)
        {
            writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad074, new System.Nullable<short>(polyline.SmoothNDensity));
        }
        if (polyline.SmoothSurfaceKind != -32768)
        {
            writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad075, new System.Nullable<short>(polyline.SmoothSurfaceKind));
        }
        // The extrusion direction is always passed, as one vector spread over three attribute
        // codes.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad210, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad220, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad230, polyline.ExtrusionDirection);
    }
}
