/*
 * Reads and writes the two end points of a line entity, steered by header bits. Flag bit 4 selects
 * 2D points, option bit 1 adds an extrusion direction, and option bit 2 adds one Z value shared by
 * both points. ComputeHeaderFlags sets those same bits from the line, so that OnReadHeader can
 * read back what was written.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class EntityGeometryHandler : LineEntityConverter
{
    public override void ReadBody()
    {
        base.ReadEntityHeader();
    }

    protected override bool OnReadHeader(byte flags, short options, double elevation, double thickness)
    {
        bool readFullPoints = true;
        // Flag bit 4 is set by ComputeHeaderFlags only when both Z values are zero, so the reduced
        // 2D form loses nothing.
        if ((flags & 4) > 0)
        {
            readFullPoints = false;
        }
        if (readFullPoints)
        {
            base.ReadPoint3DInto(this.GetLine().FirstPoint);
            base.ReadPoint3DInto(this.GetLine().SecondPoint);
        }
        else
        {
            // These casts need both points to be Cad2DPoint instances at run time.
            base.ReadPoint2DInto((Cad2DPoint)this.GetLine().FirstPoint);
            base.ReadPoint2DInto((Cad2DPoint)this.GetLine().SecondPoint);
        }
        if ((options & 1) > 0)
        {
            base.ReadPoint3DInto(this.GetLine().ExtrusionDirection);
        }
        if ((options & 2) > 0)
        {
            // The shared Z value is read after the points and overrides the Z of both points.
            double z = base.ReadDouble();
            this.GetLine().FirstPoint.Z = z;
            this.GetLine().SecondPoint.Z = z;
        }
        this.GetLine().Thickness = thickness;
        return true;
    }

    protected override void ComputeHeaderFlags(ref byte flags, ref short options, ref double? elevation, ref double? thickness)
    {
        // Bit 4 is set only when both points have a zero Z.
        thickness = new double?(this.GetLine().Thickness);
        if (this.GetLine().FirstPoint.Z == 0.0)
        {
            if (this.GetLine().SecondPoint.Z == 0.0)
            {
                flags = (byte)(flags | 4);
            }
        }
        // Option bit 1 is set when any extrusion component is nonzero.
        if (this.GetLine().ExtrusionDirection.X != 0.0 || this.GetLine().ExtrusionDirection.Y != 0.0 || this.GetLine().ExtrusionDirection.Z != 0.0)
        {
            options = (short)(options | 1);
        }
        // This is never true together with flag bit 4. For example, Z values of 5 and 5 set option
        // bit 2, while Z values of 0 and 3 set neither bit, so full 3D points are written.
        if (this.GetLine().FirstPoint.Z != 0.0 && this.GetLine().FirstPoint.Z == this.GetLine().SecondPoint.Z)
        {
            options = (short)(options | 2);
        }
    }
}
