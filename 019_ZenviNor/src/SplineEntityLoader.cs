/*
 * Writes a hatch's spline fit data after the base spline output: the fit point count, each point,
 * and then the start and end tangents. Close calls InitializeDataList before and SyncContextState
 * after the base Close.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class SplineEntityLoader : HatchGradientWriter
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    protected override void OnSplineWritten()
    {
        WriteInteger(GetHatch().FitPoints.Count);

        foreach (Cad2DPoint point in GetHatch().FitPoints)
        {
            WritePoint2DCoords(point);
        }

        // The tangents are written only when there is at least one fit point, so a reader must
        // check the count before expecting them.
        if (GetHatch().FitPoints.Count > 0)
        {
            WritePoint2DCoords(GetHatch().StartTangent);
            WritePoint2DCoords(GetHatch().EndTangent);
        }
    }

    public override void WriteString(string value)
    {
        AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
