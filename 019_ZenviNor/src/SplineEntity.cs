/*
 * Spline reader built on HatchReader. Writing goes through a fresh buffer that is committed
 * afterwards. Before the base steps run, reading first seeks to the owner handle and resets the
 * handle base. Fit points and their tangents are read as 2D points.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Splines;

internal class SplineEntity : HatchReader
{
    public override void PrepareWrite()
    {
        ClearBuffer();
        base.PrepareWrite();
    }

    public override void WriteData(BitWriter5 imageOptions)
    {
        StartNewBuffer();
        base.WriteData(imageOptions);
        CommitBuffer();
    }

    internal override string GetValueText() => ReadString();

    internal override void SetValueText(string value)
    {
        WriteString(value);
    }

    protected override void ReadHeader()
    {
        SeekToOwnerHandle();
        base.ReadHeader();
    }

    protected override void ReadBody(BitWriter5 imageOptions)
    {
        ResetHandleBase();
        base.ReadBody(imageOptions);
    }

    protected override void ReadFitPoints()
    {
        int itemsCount = ReadInt();
        for (int i = 0; i < itemsCount; i++)
        {
            Cad2DPoint item = new Cad2DPoint();
            ReadPoint2DInto(item);
            GetSpline().FitPoints.Add(item);
        }
        // The start and end tangents follow the fit points only when at least one fit point was
        // read. Tangents that are missing are created before they are filled in.
        if (itemsCount <= 0)
            return;
        if (GetSpline().StartTangent == null)
            GetSpline().StartTangent = new Cad2DPoint();
        ReadPoint2DInto(GetSpline().StartTangent);
        if (GetSpline().EndTangent == null)
            GetSpline().EndTangent = new Cad2DPoint();
        ReadPoint2DInto(GetSpline().EndTangent);
    }

    protected override void ReadKnots() => reader.WriteInteger(0);
}
