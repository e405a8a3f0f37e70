/*
 * Writes an extruded-surface entity as DXF group codes. The shared entity fields come first
 * through the base writer, then a subclass marker, the binary surface data and the sweep
 * parameters. Each value goes out as one group in a fixed sequence, so the order of the calls
 * below is the order of the groups in the output.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Class for converting extruded surfaces to DXF format.
/// </summary>
internal sealed class ExtrusionWriter : CadPlaneSurfaceWriter
{
    /// <summary>
    /// Converts the data of entity to dxf.
    /// </summary>
    /// <param name="cadObject">The cad object.</param>
    /// <param name="dxfStreamWriter">The DXF stream writer.</param>
    protected override void WriteCommonFields(CadEntityBase cadObject, CadFileWriter dxfStreamWriter)
    {
        // The cast throws InvalidCastException for any entity that is not a CadExtrudedSurface,
        // and it does so before anything is written.
        CadExtrudedSurface extrudedSurface = (CadExtrudedSurface)cadObject;
        base.WriteCommonFields(cadObject, dxfStreamWriter);

        // Group 100 separates the base fields written above from the fields of this entity; the
        // marker text comes from the resource table.
        dxfStreamWriter.WriteAttribute(100, ResourceStrings2.GetString(-923319157));
        // Two consecutive groups share code 90: first the class id, then the size of the binary
        // block written next.
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad090, extrudedSurface.ClassId);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad090, extrudedSurface.BinaryDataSize);
        dxfStreamWriter.WriteBinary(extrudedSurface.ExtrudedSurfaceBinaryData, CadEntityAttribute.Cad310);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, extrudedSurface.SweepVector);
        // One group 40 is written per matrix element, so the number of groups equals the length of
        // TransformMatrix, and an empty matrix writes none.
        foreach (double transform in extrudedSurface.TransformMatrix)
        {
            dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad040, transform, false);
        }
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad042, extrudedSurface.DraftAngle, false);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad043, extrudedSurface.StartDraftDistance, false);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad044, extrudedSurface.EndDraftDistance, false);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad045, extrudedSurface.TwistAngle, false);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad048, extrudedSurface.ScaleFactor, false);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad049, extrudedSurface.AlignAngle, false);
        // Same pattern as above: one group 46 per element of the sweep matrix, then one group 47
        // per element of the path matrix.
        foreach (double transform in extrudedSurface.TransformMatrixSweep)
        {
            dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad046, transform, false);
        }
        foreach (double transform in extrudedSurface.TransformMatrixPath)
        {
            dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad047, transform, false);
        }
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad290, extrudedSurface.SolidFlag);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad070, extrudedSurface.SweepAlignmentOption);
        dxfStreamWriter.WriteOptionalAttribute(CadEntityAttribute.Cad071, extrudedSurface.gjzx);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad292, extrudedSurface.AlignStartFlag);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad293, extrudedSurface.BankFlag);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad294, extrudedSurface.BasePointSetFlag);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad295, extrudedSurface.SweepEntityTransformComputedFlag);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad296, extrudedSurface.PathEntityTransformComputedFlag);
        dxfStreamWriter.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, extrudedSurface.ReferenceVector);
    }
}
