/*
 * Multiplies a point on a binary-field curve by a scalar using a tau-adic signed-digit expansion.
 * Merge accepts only CurvePoint and reduces the multiplier using the curve's field size, a, mu and
 * si. MultiplyWTnaf expands the reduced value into signed digits. Those digits are evaluated
 * against a table of precomputed multiples that is built on first use, stored on the point, and
 * reused when the caller passes it back.
 */
using System;

/// <summary>Multiplies points on binary Koblitz curves using the width-w TNAF representation.</summary>
internal sealed class WTauZenmetraPointMultiplier : IStyleMerger
{
    public EllipticCurvePoint Merge(EllipticCurvePoint point, BigNumber multiplier, ArrayHolderBase precomputedInfo)
    {
        // Any other point type fails with ArgumentException before any curve data is read.
        if (!(point is CurvePoint))
        {
            throw new ArgumentException("Only F2mPoint can be used in WTauZenmetraMultiplier");
        }
        CurvePoint curvePoint = (CurvePoint)point;
        EllipticCurve curve = (EllipticCurve)curvePoint.GetCurve();
        int fieldSize = curve.GetFieldSize();
        // The coefficient a is read as a small integer; it picks the alpha table in MultiplyWTnaf
        // and the table built by GetPrecomputed.
        sbyte a = (sbyte)curve.GetA().ToBigNumber().IntValue();
        sbyte mu = curve.GetMu();
        BigNumber[] si = curve.GetSi();
        RangePair rho = TnafUtilities.PartModReduction(multiplier, fieldSize, a, si, mu, (sbyte)10);
        return MultiplyWTnaf(curvePoint, rho, precomputedInfo, a, mu);
    }

    private CurvePoint MultiplyWTnaf(CurvePoint point, RangePair lambda, ArrayHolderBase precomputedInfo, sbyte a, sbyte mu)
    {
        RangePair[] alpha;
        if (a == 0)
        {
            alpha = TnafUtilities.Alpha0;
        }
        else
        {
            alpha = TnafUtilities.Alpha1;
        }
        BigNumber tw = TnafUtilities.GetTw(mu, 4);
        sbyte[] digits = TnafUtilities.TauAdicWZenmetra(mu, lambda, (sbyte)4, BigNumber.ValueOf(16L), tw, alpha);
        return MultiplyFromWTnaf(point, digits, precomputedInfo);
    }

    private static CurvePoint MultiplyFromWTnaf(CurvePoint point, sbyte[] digits, ArrayHolderBase precomputedInfo)
    {
        CurvePoint result;
        CurvePoint[] precomputed;
        EllipticCurve curve = (EllipticCurve)point.GetCurve();
        sbyte a = (sbyte)curve.GetA().ToBigNumber().IntValue();
        // Missing or foreign precomputed info leads to a fresh table, which is stored on the point
        // so later calls can pass it in.
        if (precomputedInfo == null || !(precomputedInfo is ArrayHolder))
        {
            precomputed = TnafUtilities.GetPrecomputed(point, a);
            point.SetPrecomputedInfo(new ArrayHolder(precomputed));
        }
        else
        {
            precomputed = ((ArrayHolder)precomputedInfo).GetItems();
        }
        result = (CurvePoint)point.GetCurve().GetInfinity();
        // Horner-style evaluation from the most significant digit: each step applies Tau, then
        // adds or subtracts the table entry indexed by the digit's absolute value. Digits {1, 0,
        // -3}, with index 0 lowest, start from infinity and go: subtract P[3]; apply Tau; apply
        // Tau and add P[1], giving tau squared of -P[3], plus P[1].
        for (int i = digits.Length - 1; i >= 0; i--)
        {
            result = TnafUtilities.Tau(result);
            if (digits[i] != 0)
            {
                if (digits[i] > 0)
                {
                    result = result.AddPoint(precomputed[digits[i]]);
                }
                else
                {
                    result = result.SubtractPoint(precomputed[-digits[i]]);
                }
            }
        }
        return result;
    }
}
