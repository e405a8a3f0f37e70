internal abstract partial class CurveMath
{
    /// <summary>
    /// ApplyEffect passes this key to abhj on the operand's context.
    /// </summary>
    public static readonly string CacheKey = jqq.cgza(1246136166);

    protected CurveMath() { }

    /// <summary>
    /// Returns a two-element array. The terms first and second come from ScaleRounded using the
    /// curve's efsi and efsj factors at the efsk precision. Each coordinate then combines both
    /// terms with another pair of curve values: efse and efsg for x, efsf and efsh for y.
    /// </summary>
    public static BigNumber[] ComputeBezierPoints(CurveSpec curve, BigNumber value)
    {
        int precision = curve.efsk();
        BigNumber first = ScaleRounded(value, curve.efsi(), precision);
        BigNumber second = ScaleRounded(value, curve.efsj(), precision);
        BigNumber x = value.euhc(first.euha(curve.efse()).eugl(second.euha(curve.efsg())));
        BigNumber y = first.euha(curve.efsf()).eugl(second.euha(curve.efsh())).eugs();
        return new BigNumber[2] { x, y };
    }

    public static Operand ApplyEffect(EffectContext context, Operand operand)
    {
        // The value abhj returns is cast to FormatPair, and the cast throws for any other type.
        // The caller gets only the secondary format.
        return ((FormatPair)(object)operand.GetContext().abhj(operand, CacheKey, new ContextCallback(context, operand))).GetSecondaryFormat();
    }

    /// <summary>
    /// The sign test reads factor before it is used, and the final eugs path runs only when factor
    /// was negative. The eugr check at precision - 1 is read before eugw is applied at precision,
    /// and when it is true BigNumber.eufq is combined in through eugl.
    /// </summary>
    private static BigNumber ScaleRounded(BigNumber value, BigNumber factor, int precision)
    {
        bool isNegative = factor.eugz() < 0;
        BigNumber result = value.euha(factor.eugl());
        bool roundUp = result.eugr(precision - 1);
        result = result.eugw(precision);
        if (roundUp)
        {
            result = result.eugl(BigNumber.eufq);
        }
        if (!isNegative)
        {
            return result;
        }
        return result.eugs();
    }

    private sealed partial class ContextCallback : IShapeTransformer
    {
        /// <summary>
        /// Holds the effect context and operand that ApplyEffect pairs into one callback for abhj.
        /// </summary>
        private readonly EffectContext effectContext;

        private readonly Operand operand;

        internal ContextCallback(EffectContext effectContext, Operand operand)
        {
            this.effectContext = effectContext;
            this.operand = operand;
        }
    }
}
