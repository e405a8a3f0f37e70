/*
 * Reads and writes a spline's body through the base bit-stream helpers. A leading flag code
 * selects the layout: 1 carries rational, closed and periodic bits, tolerances, knot and
 * control-point counts and a weight bit, and 2 carries fit tolerance, tangents and a fit-point
 * count. Knots, control points with optional weights, and fit points follow in that order.
 * HasExtraData writes the fields in the same order HasExtendedData reads them, so any change must
 * be made to both.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SplineEntity2 : CadEntityHandler2
{
    protected CadSpline spline;

    public SplineEntity2(CadSpline spline, AcDbObjectType objectType, DimensionData data) : base(spline, objectType, data)
    {
        this.spline = spline;
    }

    public override bool HasExtendedData()
    {
        // When the flag is neither 1 nor 2, the loops below use whatever counts the spline already
        // holds.
        int flag = ReadFlagCode();
        spline.CurveDegree = (short)ReadInt();
        if (flag == 2)
        {
            spline.FitTolerance = ReadDoubleField();
            Read3DPointInto(spline.StartTangent);
            Read3DPointInto(spline.EndTangent);
            spline.FitPointsNumber = (short)ReadInt();
        }
        if (flag == 1)
        {
            spline.Rational = (short)(ReadBit() ? 1 : 0);
            spline.Closed = (short)(ReadBit() ? 1 : 0);
            spline.Periodirc = (short)(ReadBit() ? 1 : 0);
            spline.KnotTolerance = ReadDoubleField();
            spline.ControlPointTolerance = ReadDoubleField();
            spline.KnotsNumber = (short)ReadInt();
            spline.ControlPointsNumber = (short)ReadInt();
            spline.Weight = ReadBit();
        }
        // Counts are reinterpreted as ushort, so a stored -1 would loop 65535 times.
        ushort knotCount = (ushort)spline.KnotsNumber;
        for (int i = 0; i < knotCount; i++)
        {
            spline.KnotValues.Add(ReadDoubleField());
        }
        ushort controlPointCount = (ushort)spline.ControlPointsNumber;
        for (int i = 0; i < controlPointCount; i++)
        {
            Cad3DPoint point = new Cad3DPoint();
            Read3DPointInto(point);
            spline.ControlPoints.Add(point);
            // With the weight bit set, every control point is followed by exactly one weight.
            if (spline.Weight)
            {
                spline.WeightParams.Add(ReadDoubleField());
            }
        }
        // This loop is not guarded by the flag, so with flag 1 it uses any FitPointsNumber already
        // on the spline.
        for (int i = 0; i < spline.FitPointsNumber; i++)
        {
            Cad3DPoint point = new Cad3DPoint();
            Read3DPointInto(point);
            spline.FitPoints.Add(point);
        }
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        int flag = 0;
        // Knots or control points take priority: a spline that has both knots and fit points is
        // written as flag 1, and its fit points are dropped.
        if (spline.KnotsNumber != 0 || spline.ControlPointsNumber != 0)
        {
            flag = 1;
        }
        else if (spline.FitPointsNumber != 0)
        {
            flag = 2;
        }
        WriteFlagCode(flag);
        reader.WriteInteger(spline.CurveDegree);
        if (flag == 2)
        {
            reader.WriteDouble(spline.FitTolerance);
            reader.WritePoint3D(spline.StartTangent);
            reader.WritePoint3D(spline.EndTangent);
            reader.WriteInteger(spline.FitPointsNumber);
        }
        bool hasWeights = false;
        if (flag == 1)
        {
            reader.WriteFlag(spline.Rational != 0);
            reader.WriteFlag(spline.Closed != 0);
            reader.WriteFlag(spline.Periodirc != 0);
            reader.WriteDouble(spline.KnotTolerance);
            reader.WriteDouble(spline.ControlPointTolerance);
            // The reader takes these counts as the number of items that follow, so KnotsNumber
            // must equal KnotValues.Count and ControlPointsNumber must equal ControlPoints.Count.
            reader.WriteInteger(spline.KnotsNumber);
            reader.WriteInteger(spline.ControlPointsNumber);
            // One weight anywhere sets the flag, and the reader then expects a weight after every
            // control point, so WeightParams needs one entry per point.
            hasWeights = spline.WeightParams.Count > 0;
            reader.WriteFlag(hasWeights);
        }
        // Knots are written even for flag 0 or 2, so KnotValues should be empty there.
        foreach (double knot in spline.KnotValues)
        {
            reader.WriteDouble(knot);
        }
        for (int i = 0; i < spline.ControlPoints.Count; i++)
        {
            reader.WritePoint3D(spline.ControlPoints[i]);
            if (hasWeights && i < spline.WeightParams.Count)
            {
                reader.WriteDouble(spline.WeightParams[i]);
            }
        }
        if (flag == 2)
        {
            foreach (Cad3DPoint fitPoint in spline.FitPoints)
            {
                reader.WritePoint3D(fitPoint);
            }
        }
        return true;
    }

    protected override void OnEntityAssigned(CadEntityBase entity)
    {
        // Throws InvalidCastException if the entity is not a CadSpline.
        spline = (CadSpline)entity;
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }

    /// <summary>
    /// Virtual so a subclass can change how the layout flag is encoded; by default it is a plain
    /// integer.
    /// </summary>
    protected virtual int ReadFlagCode()
    {
        return ReadInt();
    }

    protected virtual void WriteFlagCode(int code)
    {
        reader.WriteInteger(code);
    }
}
