/*
 * Writes the lightweight polyline fields after the common entity fields: a subclass marker,
 * optional colour and line type, the point count and flag, then constant width, elevation and
 * thickness only when set, then each vertex with its own widths and bulge, and finally the
 * optional extrusion direction.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LwPolylineTagWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase cadEntity, CadFileWriter writer)
    {
        CadLwPolyline cadLwPolyline = (CadLwPolyline)cadEntity;
        // The cast runs before the base call, so a non-polyline entity fails before anything is
        // written.
        base.WriteCommonFields(cadEntity, writer);

        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318868));
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, cadLwPolyline.ColorValue);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, cadLwPolyline.Linetype);
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadLwPolyline.PointCount);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad070, cadLwPolyline.LwPolylineFlag);
        // NaN marks an unset value, so such fields are left out of the output instead of being
        // written.
        if (!double.IsNaN(cadLwPolyline.ConstantWidth))
        {
            writer.WriteAttribute(CadEntityAttribute.Cad043, cadLwPolyline.ConstantWidth, false);
        }

        if (!double.IsNaN(cadLwPolyline.ElevationPoint))
        {
            writer.WriteAttribute(CadEntityAttribute.Cad038, cadLwPolyline.ElevationPoint, false);
        }

        if (!double.IsNaN(cadLwPolyline.Thickness))
        {
            writer.WriteAttribute(CadEntityAttribute.Cad039, cadLwPolyline.Thickness, false);
        }

        for (int i = 0; i < cadLwPolyline.Coordinates.Count; i++)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, cadLwPolyline.Coordinates[i]);
            // The width and bulge lists may be shorter than the coordinate list; a vertex past the
            // end of a list simply gets no value from it.
            if (i < cadLwPolyline.StartWidth.Count)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad040, cadLwPolyline.StartWidth[i], false);
            }

            if (i < cadLwPolyline.EndWidth.Count)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad041, cadLwPolyline.EndWidth[i], false);
            }

            if (i < cadLwPolyline.Bugle.Count)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad042, cadLwPolyline.Bugle[i], false);
            }
        }

        writer.WriteOptionalAttribute(
            CadEntityAttribute.Cad210,
            CadEntityAttribute.Cad220,
            CadEntityAttribute.Cad230,
            cadLwPolyline.ExtrusionDirection);
    }
}
