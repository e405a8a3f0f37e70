/// <summary>
/// Maps single-channel gray to a three-channel reference space and back. The parameterless PJiFd
/// must run before the per-value PJiFd: it picks the gray TRC curve through d or v depending on
/// jqp(), resets it, drops it when dJiFd() is true, and prepares whitePoint. When jqp() is true,
/// gray goes through the curve and is scaled by each white-point component, so 0.5 with no curve
/// and an unchanged white point becomes 0.4821, 0.5, 0.41245. Otherwise a value is divided by the
/// white point before the curve is applied.
/// </summary>
internal sealed class GrayToPcsTransform : PJ
{
    private BisectionSolver trcCurve;

    private readonly float[] whitePoint = [0.9642f, 1f, 0.8249f];

    public GrayToPcsTransform()
    {
    }

    public override void PJiFd()
    {
        base.PJiFd();
        if (jqp())
        {
            trcCurve = d(QJ.GrayTrcTag);
        }
        else
        {
            trcCurve = v(QJ.GrayTrcTag);
        }
        trcCurve.Reset();
        if (trcCurve.dJiFd())
        {
            trcCurve = null;
        }
        ColorSpace.c(whitePoint);
        if (jqo().muv().B == ColorSpace2.LabData)
        {
            ColorSpace.v(whitePoint, false, jqr());
        }
    }

    public override void PJiFd(float[] values)
    {
        B(values);
        if (jqp())
        {
            float gray = values[0];
            if (trcCurve != null)
            {
                gray = trcCurve.EvaluateAt(gray);
            }
            values[0] = gray * whitePoint[0];
            values[1] = gray * whitePoint[1];
            values[2] = gray * whitePoint[2];
        }
        else
        {
            if (jqo().muv().B == ColorSpace2.LabData)
            {
                values[0] /= whitePoint[0];
            }
            else
            {
                values[0] = values[1] / whitePoint[1];
            }
            if (trcCurve != null)
            {
                values[0] = trcCurve.EvaluateAt(values[0]);
            }
        }
        b(values);
    }
}
