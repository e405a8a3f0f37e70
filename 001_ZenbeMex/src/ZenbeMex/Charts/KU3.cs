/*
 * Identifies itself as a surface chart. It reads and writes its series axis id, band formats and
 * wireframe flag through the keyed store returned by V3(), and Q1iFv resolves the stored id to an
 * axis through u3().
 */
using ZenbeMex.Drawing.Charts;

namespace ZenbeMex.Charts;

internal class KU3 : i1, Q1, L1
{
    public KU3()
    {
    }

    internal override nU3 r1iFk()
    {
        return nU3.SurfaceChart;
    }

    internal override ChartSeriesType r1iFS()
    {
        return ChartSeriesType.Surface;
    }

    public int Q1iFd()
    {
        object axisId = V3().n(l1.SeriesAxisId);
        // With no stored id the result is -1, and Q1iFv passes that -1 on to u3().F unchanged.
        if (axisId == null)
        {
            return -1;
        }

        return (int)axisId;
    }

    public ChartAxis Q1iFv()
    {
        return u3().F(Q1iFd());
    }

    internal j6 d()
    {
        return (j6)V3().n(l1.BandFormats);
    }

    internal bool v()
    {
        // An unset Wireframe is reported as false.
        return V3().n(l1.Wireframe) as bool? ?? false;
    }

    internal void c(bool value)
    {
        V3().b(l1.Wireframe, value);
    }
}
