/*
 * Reads and writes the two flag bytes of a 3D polyline entity. After the base extra data is read,
 * it passes the same polyline to every child reader found among its references. HasExtendedData
 * decodes the bytes into SurfaceType and CadPolylineFlag bits. HasExtraData encodes the flags back
 * into two bytes.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class Polyline3DRecord : CadEntityHandler2
{
    protected ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyline3D polyline;
    public Polyline3DRecord(CadPolyline3D CadEntity, AcDbObjectType objType, DimensionData reader) : base(CadEntity, objType, reader)
    {
        this.polyline = CadEntity;
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        // FindReaders receives this record's references and handle. Each matching reader fills the
        // shared polyline object through ReadPolylineBase.
        foreach (DwgObjectReader child in entities.GetView().FindReaders(this.GetReferences(), this.GetHandle2(), true))
        {
            child.ReadPolylineBase(this.polyline);
        }
    }

    public override bool HasExtendedData()
    {
        // The byte order here, flags first and then curve and spline flags, matches the order in
        // which HasExtraData writes them.
        byte flags = this.ReadByteValue();
        byte curve_and_spline_flags = this.ReadByteValue();
        this.polyline.SurfaceType = flags;
        // POLY_3D is set on every read. For example, bytes 2 and 1 give SurfaceType 2 and the
        // flags POLY_3D, SPLINE_FIT and CLOSED_POLY.
        polyline.Flag = polyline.Flag | CadPolylineFlag.POLY_3D;
        if (this.polyline.SurfaceType != 0)
            polyline.Flag = polyline.Flag | CadPolylineFlag.SPLINE_FIT;
        // Only bit 0 of the second byte is examined. Its other bits are discarded.
        if ((curve_and_spline_flags & 1) != 0)
        {
            polyline.Flag = polyline.Flag | CadPolylineFlag.CLOSED_POLY;
        }
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
       
         var flags = (byte)this.polyline.SurfaceType;

        byte curveAndSplineFlags = 0;
        if ((this.polyline.Flag & CadPolylineFlag.SPLINE_FIT) == CadPolylineFlag.SPLINE_FIT)
        {
            {
                flags |= 0x01;
            }
        }

        // The closed state goes into bit 0 of the second byte, which the read side maps back to
        // CLOSED_POLY.
        if ((this.polyline.Flag & CadPolylineFlag.CLOSED_POLY) == CadPolylineFlag.CLOSED_POLY)
        {
            curveAndSplineFlags |= 0x1;
        }

        this.reader.WriteByte(flags);
        this.reader.WriteByte(curveAndSplineFlags);

        return true;
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string value)
    {
        this.WriteLabel(value);
    }

    /// <summary>
    /// Later reads and writes then target the newly assigned polyline.
    /// </summary>
    protected override void OnEntityAssigned(CadEntityBase owner)
    {
        this.polyline = (CadPolyline3D)owner;
    }
}
