/// <summary>
/// Multiplies a curve point by a BigNumber2 multiplier. Transform checks the node type, reads the
/// curve's A coefficient as a small signed value, derives mu from it and reduces the multiplier
/// with TauZenmetra. Multiply then turns the reduced value into a width-4 digit sequence.
/// MultiplyFromDigits walks those digits against points precomputed on the curve under ItemKey and
/// their negations, batching the TimesPow2 steps between nonzero digits.
/// </summary>
internal sealed class ExpressionRewriter : RewriterBase {
    public ExpressionRewriter() {
    }

    internal static readonly string ItemKey =
       StringTable.GetString(1246135392 );
    protected override TreeNode4 Transform(TreeNode4 node, BigNumber2 multiplier) {
        CurveBase point =
           node as CurveBase;
        if (point == null) {
            // Only CurveBase nodes can be multiplied; any other node, and null, ends here.
            throw new System.ArgumentException(StringTable.GetString(1246135377 ));
        }

        ColorSpaceBase curve = (ColorSpaceBase)point.GetCurve();
        // The cast keeps only the low 8 bits of IntValue; Multiply later picks Alpha0 when A is 0
        // and Alpha1 otherwise.
        sbyte a = (sbyte)curve.GetA().ToBigInteger().IntValue();
        sbyte mu =
           TauZenmetra.GetMu(a);
        SourceTargetPair rho =
           TauZenmetra.PartModReduction(curve, multiplier, a, mu, 10 );
        return Multiply(point, rho, a, mu);
    }

    private CurveBase Multiply(CurveBase point, SourceTargetPair rho, sbyte a, sbyte mu) {
        SourceTargetPair [] alpha =
           a == 0 ? TauZenmetra.Alpha0 : TauZenmetra.Alpha1;
        BigNumber2 tw =
           TauZenmetra.GetTw(mu, 4 );
        sbyte [] digits =
           TauZenmetra.TauAdicWZenmetra(mu, rho, 4 , tw.IntValue(), alpha);
        return MultiplyFromDigits(point, digits);
    }

    private static CurveBase MultiplyFromDigits(CurveBase point, sbyte [] digits) {
        ColorSpaceBase curve = (ColorSpaceBase)point.GetCurve();
        CurveBase result;
        int shifts, i;
        CurveBase [] points;
        int j, digit;
        CurveBase [] negatedPoints;
        sbyte a = (sbyte)curve.GetA().ToBigInteger().IntValue();
        ExpressionRewriter.ExpressionContext context =
           new ExpressionRewriter.ExpressionContext(point, a);
        points = ((PrecompInfo)curve.Precompute(point, ItemKey, context)).GetPoints();
        negatedPoints = new CurveBase[points.Length];
        for (i = 0; i < points.Length; i++ ) {
            negatedPoints [i ] = (CurveBase)points[i].Negate();
        }

        result =
           (CurveBase)point.GetCurve().GetInfinity();
        shifts =
           0;
        // Digits are read from the last index to the first, and shifts counts positions since the
        // last nonzero digit so they are applied in one TimesPow2 call.
        for (j = digits.Length - 1; j >= 0; j-- ) {
            shifts++ ;
            digit =
               digits[j];
            if (digit != 0) {
                result = result.TimesPow2(shifts);
                shifts = 0;
                // The slot is the digit's magnitude shifted right by one, so digits 5 and -5 both
                // use slot 2, taken from points and negatedPoints respectively.
                TreeNode4 addend =
                   digit > 0 ? points[digit >> 1 ] : negatedPoints[-digit >> 1 ];
                result = (CurveBase)result.Add(addend);
            }
        }

        // Zero digits after the last nonzero one still owe their TimesPow2 step.
        if (shifts > 0) {
            result = result.TimesPow2(shifts);
        }

        return result;
    }

    /// <summary>
    /// Passed to Precompute carrying the base point and A value; it defines no behaviour of its own
    /// here.
    /// </summary>
    private sealed class ExpressionContext : ResolverCallback {
        private readonly CurveBase basePoint;
        private readonly sbyte curveA;
        internal ExpressionContext(CurveBase point, sbyte a) {
            basePoint =
               point;
            curveA =
               a;
        }
    }
}
