/*
 * Writes a spatial filter object's subclass data after the base object data. The output is an
 * AcDbSpatialFilter marker, the point count and 2D points, the extrusion and local coordinate
 * system, the display and clipping flags with optional distances, and finally the matrix values.
 * The order of the writes is the order in the output.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SpatialFilterWriter : CadObjectWriter2
{
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return "SPATIAL_FILTER";
    }

    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        // The base data must precede the subclass marker.
        base.WriteSubclassData(obj, writer);
        CadSpatialFilter cadSpatialFilter = (CadSpatialFilter)obj;
        writer.WriteAttribute(CadEntityAttribute.Cad100, "AcDbSpatialFilter");
        // PointsNumber is written as stored, while the points themselves come from enumerating
        // PointDefinitions.
        writer.WriteAttribute(CadEntityAttribute.Cad070, cadSpatialFilter.PointsNumber);
        foreach (Cad2DPoint value in cadSpatialFilter.PointDefinitions)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, value);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadSpatialFilter.ExtrusionDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadSpatialFilter.LocalCoordinateSystem);
        writer.WriteAttribute(CadEntityAttribute.Cad071, cadSpatialFilter.DisplayEnabledFlag);
        writer.WriteAttribute(CadEntityAttribute.Cad072, cadSpatialFilter.FrontClippingPlaneFlag);
        // Each clipping distance follows its flag and goes through the optional write.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad040, cadSpatialFilter.FrontClippingPlaneDistance);
        writer.WriteAttribute(CadEntityAttribute.Cad073, cadSpatialFilter.BackClippingPlaneFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad041, cadSpatialFilter.BackClippingPlaneDistance);
        // The matrix values reuse code 040, the same code as the front clipping distance. They can
        // be told apart only by their position after the back clipping fields.
        foreach (double value2 in cadSpatialFilter.TransformationMatrices)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad040, value2, false);
        }
    }

}
