/*
 * Writes a 3D polyline entity as two flag bytes followed by one handle reference for each child
 * object. HasExtraData maps SPLINE_FIT onto bit 0 of the surface-type byte and CLOSED_POLY onto
 * bit 0 of a second byte. CollectReferences appends one code-3 handle entry per child after the
 * base references, in child order.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;

internal class Polyline3DEntity : EntityHandlerBase
{
    protected CadPolyline3D polyline;

    public Polyline3DEntity(BitWriter5 writer, CadPolyline3D entity, DimensionData document) : base(writer, entity, AcDbObjectType.POLYLINE_3D, document)
    {
        polyline = entity;
    }

    protected override bool HasExtraData()
    {
        // The flag is ORed in, so surface type 0 with SPLINE_FIT set writes 1, while a surface
        // type whose bit 0 is already set stays the same.
        byte surfaceFlags = (byte)polyline.SurfaceType;
        byte closedFlags = 0;

        if ((polyline.Flag & CadPolylineFlag.SPLINE_FIT) == CadPolylineFlag.SPLINE_FIT)
        {
            surfaceFlags |= 1;
        }
        if ((polyline.Flag & CadPolylineFlag.CLOSED_POLY) == CadPolylineFlag.CLOSED_POLY)
        {
            closedFlags |= 1;
        }

        WriteByte(surfaceFlags);
        WriteByte(closedFlags);
        // Always reports true, so both bytes are written for every polyline.
        return true;
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        base.CollectReferences(items);

        int currentHandle = default;
        foreach (CadEntityBase child in polyline.ChildObjects)
        {
            // ObjectHandle is parsed as hexadecimal, so "1A" gives 26; non-hex text makes
            // Convert.ToInt32 throw FormatException.
            int childHandle = Convert.ToInt32(child.ObjectHandle, 16);
            currentHandle = childHandle;

            HandleEntry entry = new HandleEntry();
            entry.SetCode(3); 
            // The index holds the byte count that CountSignificantBytes computes for this handle.
            entry.SetIndex(CountSignificantBytes(currentHandle));        
            entry.SetHandle(currentHandle);     
            clix.Add(entry);
        }
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }
}
