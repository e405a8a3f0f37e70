using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Curve.
/// </summary>
internal sealed class CdrCurvePointsReader : RecordProcessorBase
{
    /// <summary>
    /// Reads the curve points.
    /// </summary>
    /// <param name="ns">The reader.</param>
    /// <param name="shPrms">The CDR reader holding the coordinate size.</param>
    /// <param name="cobj">The cobj.</param>
    /// <param name="sect">The sect.</param>
    protected override void ProcessRecord(CdrBinaryReader ns, CdrReader shPrms, CdrObject cobj, int sect)
    {
        CdrCurve shp = cobj as CdrCurve;
        if (shp == null)
        {
            return;
        }

        int points = ns.ReadInt32();
        short cbPoints = (short)((shPrms.BitDepth == 16 ? 2 : 4) * 2 + 1);
        if (points < 0 || points > ns.GetRemainingLength() / cbPoints)
        {
            points = (int)(ns.GetRemainingLength() / cbPoints);
        }

        var pointsCoords = new PointD[points];
        byte[] types = new byte[points];
        for (int k = 0; k < points; k++)
        {
            pointsCoords[k] = new PointD(ns.ReadLength(shPrms.BitDepth), ns.ReadLength(shPrms.BitDepth));
        }

        for (int k = 0; k < points; k++)
        {
            types[k] = ns.ReadByteValue();
        }

        shp.Points = pointsCoords;
        shp.PointTypes = types;
    }
}
