/*
 * Writes a 3D face's corner data. It writes two flags, then the first corner in full, then each
 * later corner relative to the corner before it, and the edge visibility value only when it is not
 * zero.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

internal class FaceCornerWriter : Face3DEntityHandler
{
    protected override void FinishFaceData()
    {
        // When EdgesVisible is 0, v1 is true and the value itself is left out further down.
        bool v1 = face3D.EdgesVisible == 0;
        double? elevation = face3D.FirstCorner.GetElevation();
        bool v2 = elevation.HasValue;
        this.WriteFlag(v1);
        this.WriteFlag(v2);

        this.WriteReal(face3D.FirstCorner.X);
        this.WriteReal(face3D.FirstCorner.Y);
        // The first corner's Z is written only when GetElevation returned no value.
        if (!v2)
        {
            this.WriteReal(face3D.FirstCorner.Z);
        }
        // Each corner is paired with its predecessor, giving the chain first→second→third→fourth.
        WriteExtraCoordinates(face3D.SecondCorner, face3D.FirstCorner);
        WriteExtraCoordinates(face3D.ThirdCorner, face3D.SecondCorner);
        WriteExtraCoordinates(face3D.FourthCorner, face3D.ThirdCorner);

        if (!v1) // Not default
        {
            this.WriteSmallInt(face3D.EdgesVisible);
        }
    }

    private void WriteExtraCoordinates(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint now, ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint prev)
    {
        this.WriteDouble2D(now.X, prev.X);
        this.WriteDouble2D(now.Y, prev.Y);
        this.WriteDouble2D(now.Z, prev.Z);
    }
}
