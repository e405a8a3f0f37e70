/*
 * Computes statistical and financial values from doubles: normal quantiles and densities,
 * exponential, negative binomial and F distribution values, period counts, a rank weighted share
 * and date weighted present values. The F inverse runs FindFDistributionRoot, which brackets and
 * then bisects FDistributionCdfDifference; that goes through FDistributionCdf into
 * RegularizedIncompleteBeta, which uses LogGamma. Degrees of freedom first pass through
 * SnapToInteger. No state is shared, and each method works only from its arguments plus axyg or
 * axyd where called.
 */
using System;
using System.Collections;

internal sealed partial class NormalDistribution
{
    /// <summary>
    /// Splits at |a − 0.5| = 0.425. Inside, one rational function in r = 0.425² − centered² gives
    /// the result directly; for a = 0.5 the result is 0.
    /// </summary>
    public static double NormalQuantile(double a)
    {
        double centered = a - 0.5;
        double result;
        if (Math.Abs(centered) <= 0.425)
        {
            double r = 0.180625 - centered * centered;
            result = centered * (((((((r * 2509.0809287301227 + 33430.57558358813) * r + 67265.7709270087) * r + 45921.95393154987) * r + 13731.69376550946) * r + 1971.5909503065513) * r + 133.14166789178438) * r + 3.3871328727963665) / (((((((r * 5226.495278852854 + 28729.085735721943) * r + 39307.89580009271) * r + 21213.794301586597) * r + 5394.196021424751) * r + 687.1870074920579) * r + 42.31333070160091) * r + 1.0);
        }
        else
        {
            // Tail example: a = 0.975 gives centered 0.475 and r = sqrt(−ln 0.025) ≈ 1.92, so the
            // r ≤ 5 branch runs and yields about 1.96. a = 0.025 takes the same path with r = a
            // and is negated to about −1.96.
            double r;
            if (centered > 0.0)
            {
                r = 1.0 - a;
            }
            else
            {
                r = a;
            }
            r = Math.Sqrt(-Math.Log(r));
            if (r <= 5.0)
            {
                r += -1.6;
                result = (((((((r * 0.0007745450142783414 + 0.022723844989269184) * r + 0.2417807251774506) * r + 1.2704582524523684) * r + 3.6478483247632045) * r + 5.769497221460691) * r + 4.630337846156546) * r + 1.4234371107496835) / (((((((r * 1.0507500716444169E-09 + 0.0005475938084995345) * r + 0.015198666563616457) * r + 0.14810397642748008) * r + 0.6897673349851) * r + 1.6763848301838038) * r + 2.053191626637759) * r + 1.0);
            }
            else
            {
                r += -5.0;
                result = (((((((r * 2.0103343992922881E-07 + 2.7115555687434876E-05) * r + 0.0012426609473880784) * r + 0.026532189526576124) * r + 0.29656057182850487) * r + 1.7848265399172913) * r + 5.463784911164114) * r + 6.657904643501103) / (((((((r * 2.0442631033899397E-15 + 1.421511758316446E-07) * r + 1.8463183175100548E-05) * r + 0.0007868691311456133) * r + 0.014875361290850615) * r + 0.1369298809227358) * r + 0.599832206555888) * r + 1.0);
            }
            if (centered < 0.0)
            {
                result = -result;
            }
        }
        return result;
    }

    /// <summary>
    /// Maps the standard quantile to centre b and spread e: a = 0.975, b = 10, e = 2 gives about 10
    /// + 1.96·2 = 13.92.
    /// </summary>
    public static double ScaledNormalQuantile(double a, double b, double e)
    {
        double quantile = NormalQuantile(a);
        return quantile * e + b;
    }

    /// <summary>
    /// Standardizes a as (a − b)/e. The cumulative form adds 0.5 to axyg of that value; the density
    /// form divides the standard density by e because the variable is scaled by e.
    /// </summary>
    public static double NormalDistribution2(double a, double b, double e, bool g)
    {
        if (g)
        {
            return 0.5 + axyg((a - b) / e);
        }
        return StandardNormalPdf((a - b) / e) / e;
    }

    public static double StandardNormalCdf(double a)
    {
        return 0.5 + axyg(a);
    }

    public static double StandardNormalPdfOrCdf(double a, bool b)
    {
        if (b)
        {
            return 0.5 + axyg(a);
        }
        return StandardNormalPdf(a);
    }

    /// <summary>
    /// Both degrees of freedom are snapped first, so 2.9999999999999996 counts as 3 while 2.5
    /// becomes 2.
    /// </summary>
    public static double FDistributionCdfIntegerDf(double a, double b, double e)
    {
        double df1 = SnapToInteger(b);
        double df2 = SnapToInteger(e);
        return FDistributionCdf(a, df1, df2);
    }

    /// <summary>
    /// The root search starts from the bracket [df1/2, df1], with a as the probability to match.
    /// </summary>
    public static double FDistributionInverseCdf(double a, double b, double e)
    {
        double df1 = SnapToInteger(b);
        double df2 = SnapToInteger(e);
        return FindFDistributionRoot(a, df1, df2, df1 * 0.5, df1);
    }

    /// <summary>
    /// With e true the result is 1 − exp(−b·a) for a &gt; 0, otherwise b·exp(−b·a) for a ≥ 0; below
    /// those bounds both give 0. So at a = 0 the cumulative value is 0 and the density equals b.
    /// </summary>
    public static double ExponentialDistribution(double a, double b, bool e)
    {
        if (e)
        {
            if (a > 0.0)
            {
                return 1.0 - Math.Exp(-b * a);
            }
            return 0.0;
        }
        if (a >= 0.0)
        {
            return b * Math.Exp(-b * a);
        }
        return 0.0;
    }

    /// <summary>
    /// Starts from e^b and multiplies by (i + b)/(i + 1)·(1 − e) for each i below a. Example a = 2,
    /// b = 3, e = 0.5: 0.125, then 0.1875, then 0.1875. A fractional a runs the loop up to its
    /// ceiling.
    /// </summary>
    public static double NegativeBinomialPmf(double a, double b, double e)
    {
        double failureRate = 1.0 - e;
        double result = Math.Pow(e, b);
        for (double i = 0.0; i < a; i++)
        {
            result *= (i + b) / (i + 1.0) * failureRate;
        }
        return result;
    }

    public static double Standardize(double a, double b, double e)
    {
        return (a - b) / e;
    }

    /// <summary>
    /// Divides a − b by 1 + 2 + … + e = e(e + 1)/2 and weights it by e − g + 1, so the results for
    /// g = 1 … e add up to a − b. Example: a = 1000, b = 100, e = 4, g = 1 gives 900·4/10 = 360.
    /// </summary>
    public static double RankWeight(double a, double b, double e, double g)
    {
        return (a - b) * (e - g + 1.0) / (e * (e + 1.0) / 2.0);
    }

    /// <summary>
    /// A zero rate uses −(pv + fv)/payment, e.g. pv 1000, fv 0, payment −100 gives 10. Otherwise
    /// the result is ln(−(rate·fv − payment)/(rate·pv + payment))/ln(1 + rate), and a positive type
    /// multiplies payment by (1 + rate) in both terms.
    /// </summary>
    public static double NumberOfPeriods(double a, double b, double e, double g, short r)
    {
        double rate = a;
        double payment = b;
        double presentValue = e;
        double futureValue = g;
        double type = r;
        if (rate == 0.0)
        {
            return -(presentValue + futureValue) / payment;
        }
        if (type > 0.0)
        {
            return Math.Log(-(rate * futureValue - payment * (1.0 + rate)) / (rate * presentValue + payment * (1.0 + rate))) / Math.Log(1.0 + rate);
        }
        return Math.Log(-(rate * futureValue - payment) / (rate * presentValue + payment)) / Math.Log(1.0 + rate);
    }

    /// <summary>
    /// Same as NumberOfPeriods with type 0.
    /// </summary>
    public static double NumberOfPeriodsBasic(double a, double b, double e, double g)
    {
        double rate = a;
        double payment = b;
        double presentValue = e;
        double futureValue = g;
        if (rate == 0.0)
        {
            return -(presentValue + futureValue) / payment;
        }
        return Math.Log(-(rate * futureValue - payment) / (rate * presentValue + payment)) / Math.Log(1.0 + rate);
    }

    /// <summary>
    /// Same again with future value fixed at 0.
    /// </summary>
    public static double NumberOfPeriodsAlt(double a, double b, double e)
    {
        double rate = a;
        double payment = b;
        double presentValue = e;
        double futureValue = 0.0;
        if (rate == 0.0)
        {
            return -(presentValue + futureValue) / payment;
        }
        return Math.Log(-(rate * futureValue - payment) / (rate * presentValue + payment)) / Math.Log(1.0 + rate);
    }

    /// <summary>
    /// Divides each amount by (1 + a) raised to its day offset from e[0] over 365, so the first
    /// amount counts in full and one 365 days later at a = 0.1 is divided by 1.1. Elements are
    /// unboxed as double, so any other boxed type throws InvalidCastException. e needs at least as
    /// many items as b.
    /// </summary>
    public static double XnpvFromList(double a, ArrayList b, ArrayList e)
    {
        int count = b.Count;
        double result = 0.0;
        double firstDate = (double)e[0];
        a += 1.0;
        for (int i = 0; i < count; i++)
        {
            result += (double)b[i] / Math.Pow(a, ((double)e[i] - firstDate) / 365.0);
        }
        return result;
    }

    /// <summary>
    /// Same rules as XnpvFromList; an empty e throws IndexOutOfRangeException at e[0].
    /// </summary>
    public static double XnpvFromArray(double a, double[] b, double[] e)
    {
        int count = b.Length;
        double result = 0.0;
        double firstDate = e[0];
        a += 1.0;
        for (int i = 0; i < count; i++)
        {
            result += b[i] / Math.Pow(a, (e[i] - firstDate) / 365.0);
        }
        return result;
    }

    private static double StandardNormalPdf(double a)
    {
        double factor = 0.3989422804014327;
        return factor * Math.Exp(-(a * a) / 2.0);
    }

    /// <summary>
    /// Rounds up only values just below an integer. For 2.9999999999999996 the floor is 2, a − 1
    /// lies within the relative tolerance of 2, and a itself does not, so 3 is returned; 3.0 and
    /// 2.5 both return their floor.
    /// </summary>
    private static double SnapToInteger(double a)
    {
        double floor = Math.Floor(a);
        if (ApproximatelyEqual(a - 1.0, floor) && !ApproximatelyEqual(a, floor))
        {
            return floor + 1.0;
        }
        return floor;
    }

    /// <summary>
    /// The tolerance is relative to |a|, the first argument, so when a is 0 only an exact match
    /// counts.
    /// </summary>
    private static bool ApproximatelyEqual(double a, double b)
    {
        if (a == b)
        {
            return true;
        }
        double difference = a - b;
        return ((difference < 0.0) ? (0.0 - difference) : difference) < ((a < 0.0) ? (0.0 - a) : a) * 3.552713678800501E-15;
    }

    /// <summary>
    /// Horner evaluation of a[0] + a[1]·e + … + a[b]·e^b, so a needs at least b + 1 entries.
    /// Example a = {1, 2, 3}, b = 2, e = 2: 3, then 8, then 17.
    /// </summary>
    private static double EvaluatePolynomial(double[] a, int b, double e)
    {
        double result = a[b];
        for (int i = b - 1; i >= 0; i--)
        {
            result = a[i] + result * e;
        }
        return result;
    }

    /// <summary>
    /// axyd receives a and the reflect flag by ref. Its result is then scaled by (a + 5.5)^(a +
    /// 0.5)/e^(a + 5.5), and if reflect is still true the value becomes π·a/(result·sin(π·a)).
    /// </summary>
    private static double Gamma(double a)
    {
        bool reflect = true;
        double result = axyd(ref a, ref reflect);
        result = Math.Pow(a + 5.5, a + 0.5) * result / Math.Exp(a + 5.5);
        if (reflect)
        {
            result = Math.PI * a / (result * Math.Sin(Math.PI * a));
        }
        return result;
    }

    /// <summary>
    /// Log counterpart of Gamma, but it starts with reflect false; reflection here subtracts
    /// logarithms instead of dividing.
    /// </summary>
    private static double LogGamma(double a)
    {
        bool reflect = false;
        double result = axyd(ref a, ref reflect);
        result = (a + 0.5) * Math.Log(a + 5.5) + Math.Log(result) - (a + 5.5);
        if (reflect)
        {
            result = Math.Log(Math.PI * a) - result - Math.Log(Math.Sin(Math.PI * a));
        }
        return result;
    }

    /// <summary>
    /// Uses x = e/(e + b·a) with parameters e/2 and b/2. a = 0 gives x = 1 and a result of 1, and
    /// the value falls as a grows.
    /// </summary>
    private static double FDistributionCdf(double a, double b, double e)
    {
        double point = e / (e + b * a);
        double alpha = e / 2.0;
        double beta = b / 2.0;
        return RegularizedIncompleteBeta(point, alpha, beta);
    }

    /// <summary>
    /// Returns closed forms when either parameter is 1. Otherwise it swaps to the complementary
    /// form when a is at or above (b + 1)/(b + e + 1), and undoes the swap with 1 − result at the
    /// end.
    /// </summary>
    private static double RegularizedIncompleteBeta(double a, double b, double e)
    {
        if (e == 1.0)
        {
            return Math.Pow(a, b);
        }
        if (b == 1.0)
        {
            return 1.0 - Math.Pow(1.0 - a, e);
        }
        double epsilon = 1E-08;
        bool swapped = false;
        double p;
        double q;
        if (a < (b + 1.0) / (b + e + 1.0))
        {
            swapped = false;
            p = b;
            q = e;
        }
        else
        {
            swapped = true;
            p = e;
            q = b;
            a = 1.0 - a;
        }
        double result;
        if (a < epsilon)
        {
            result = 0.0;
        }
        else
        {
            // Each step rescales the numerator and denominator pairs by 1/denominator to keep them
            // bounded. The loop stops after 100 steps, or earlier when the relative change drops
            // below 1e-8; it does so by setting i to 101.
            double previousNumerator = 1.0;
            double previousDenominator = 1.0;
            double denominator = 1.0 - (p + q) * a / (p + 1.0);
            double numerator;
            double scale;
            if (denominator == 0.0)
            {
                numerator = denominator;
                scale = 1.0;
                result = 1.0;
            }
            else
            {
                numerator = 1.0;
                scale = 1.0 / denominator;
                result = numerator * scale;
            }
            for (int i = 1; i <= 100; i++)
            {
                double m = i;
                double twoM = p + 2.0 * m;
                double evenTerm = m * (q - m) * a / ((twoM - 1.0) * twoM);
                double oddTerm = -(p + m) * (p + q + m) * a / (twoM * (twoM + 1.0));
                previousNumerator = (numerator + evenTerm * previousNumerator) * scale;
                previousDenominator = (denominator + evenTerm * previousDenominator) * scale;
                numerator = previousNumerator + oddTerm * numerator * scale;
                denominator = previousDenominator + oddTerm * denominator * scale;
                if (denominator != 0.0)
                {
                    scale = 1.0 / denominator;
                    double next = numerator * scale;
                    if (Math.Abs(result - next) / result < epsilon)
                    {
                        i = 101;
                    }
                    else
                    {
                        result = next;
                    }
                }
            }
            // The fraction is multiplied by a^p·(1 − a)^q/(p·B(p, q)), with ln B taken from
            // LogGamma; a q below epsilon uses a fixed 69 instead.
            double logBeta;
            if (q < epsilon)
            {
                logBeta = 69.0;
            }
            else
            {
                logBeta = LogGamma(p) + LogGamma(q) - LogGamma(p + q);
            }
            result *= Math.Exp(Math.Log(a) * p + Math.Log(1.0 - a) * q - logBeta) / p;
        }
        if (!swapped)
        {
            return result;
        }
        return 1.0 - result;
    }

    /// <summary>
    /// This is zero where the value at a equals the target b, which is the root
    /// FindFDistributionRoot looks for.
    /// </summary>
    private static double FDistributionCdfDifference(double a, double b, double e, double g)
    {
        return b - FDistributionCdf(a, e, g);
    }

    /// <summary>
    /// While both ends share a sign, up to 1000 times, the end with the smaller residual moves
    /// outward by twice the width. Example: g = 2, r = 4 with |low| ≤ |high| gives g = 2 + 2·(2 −
    /// 4) = −2, clamped to 0, and r = 2.
    /// </summary>
    private static double FindFDistributionRoot(double a, double b, double e, double g, double r)
    {
        double tolerance = 1E-07;
        double lowValue = FDistributionCdfDifference(g, a, b, e);
        double highValue = FDistributionCdfDifference(r, a, b, e);
        int attempts = 0;
        while (attempts < 1000 && lowValue * highValue > 0.0)
        {
            if (Math.Abs(lowValue) <= Math.Abs(highValue))
            {
                double previous = g;
                g += 2.0 * (g - r);
                if (g < 0.0)
                {
                    g = 0.0;
                }
                r = previous;
                highValue = lowValue;
                lowValue = FDistributionCdfDifference(g, a, b, e);
            }
            else
            {
                double previous = r;
                r += 2.0 * (r - g);
                g = previous;
                lowValue = highValue;
                highValue = FDistributionCdfDifference(r, a, b, e);
            }
            attempts++;
        }
        if (lowValue == 0.0)
        {
            return g;
        }
        if (highValue == 0.0)
        {
            return r;
        }
        // Bisects up to 100 times. Once the end residuals differ by less than 1e-7, a secant point
        // inside the expanded bracket replaces the midpoint only if its residual beats the last
        // midpoint's; since middleValue starts at 0, the first pass always returns the midpoint.
        // Running out of steps returns 0.
        double lowerBound = g;
        double upperBound = r;
        double middleValue = 0.0;
        for (int i = 0; i < 100; i++)
        {
            double middle = 0.5 * (g + r);
            if (Math.Abs(highValue - lowValue) < tolerance)
            {
                if (g != r)
                {
                    double slope = (highValue - lowValue) / (r - g);
                    if (slope != 0.0)
                    {
                        double candidate = r - highValue / slope;
                        if (candidate >= lowerBound && candidate <= upperBound && Math.Abs(FDistributionCdfDifference(candidate, a, b, e)) < Math.Abs(middleValue))
                        {
                            middle = candidate;
                        }
                    }
                }
                return middle;
            }
            middleValue = FDistributionCdfDifference(middle, a, b, e);
            if (lowValue * middleValue > 0.0)
            {
                g = middle;
                lowValue = middleValue;
            }
            else
            {
                r = middle;
                highValue = middleValue;
            }
        }
        return 0.0;
    }
}
