/*
 * Reads and writes a four-corner face as two flags, the first corner, three more corners and an
 * optional edge-visibility value.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class ThreeDFaceEntity : Cad3DFaceRecord
{
    protected override void __nd5a5e03b52c0091d9dfed8bc()
    {
        // The first flag means no edge-visibility value follows, and the second means the first
        // corner has no Z.
        bool zeroFlags = ReadBit();
        bool _2dPoints = ReadBit();
        GetFace().FirstCorner.X = ReadDouble();
        GetFace().FirstCorner.Y = ReadDouble();
        if (!_2dPoints)
            GetFace().FirstCorner.Z = ReadDouble();
        // Each later corner is read one coordinate at a time through ReadThickness, using the
        // previous corner's coordinate as the default.
        ReadDefaultedPoint(GetFace().SecondCorner, GetFace().FirstCorner);
        ReadDefaultedPoint(GetFace().ThirdCorner, GetFace().SecondCorner);
        ReadDefaultedPoint(GetFace().FourthCorner, GetFace().ThirdCorner);
        if (!zeroFlags)
            GetFace().EdgesVisible = ReadShort();
    }

    protected override void OnReadCommon(BitWriter5 dwgWriter)
    {
        // Zero edge visibility sets the first flag and skips the value, and a first-corner Z of 0
        // marks the points as 2D so that Z is left out.
        bool zeroFlags = GetFace().EdgesVisible == 0;
        reader.WriteFlag(zeroFlags);
        bool _2dPoints = !(GetFace().FirstCorner.Z != 0d);
        reader.WriteFlag(_2dPoints);
        reader.WriteReal(GetFace().FirstCorner.X);
        reader.WriteReal(GetFace().FirstCorner.Y);
        if (!_2dPoints)
            reader.WriteReal(GetFace().FirstCorner.Z);
        WritePoint(GetFace().SecondCorner);
        WritePoint(GetFace().ThirdCorner);
        WritePoint(GetFace().FourthCorner);
        if (!zeroFlags)
            reader.WriteSmallInt(GetFace().EdgesVisible);
    }

    private void ReadDefaultedPoint(Cad3DPoint _this, Cad3DPoint other)
    {
        _this.X = ReadThickness(other.X);
        _this.Y = ReadThickness(other.Y);
        _this.Z = ReadThickness(other.Z);
    }

    private void WritePoint(Cad3DPoint obj)
    {
        reader.WriteDouble(obj.X);
        reader.WriteDouble(obj.Y);
        reader.WriteDouble(obj.Z);
    }
}
