/*
 * Averages underline thickness and position over text runs that share one underline style,
 * weighting each run by its length. The style comes from the run passed to the constructor, but
 * that run is not itself accumulated. Accumulate reads each run's font metrics at the run's own
 * size and adds them to running sums and a count. Single-line styles add to an offset sum, and
 * double styles add to a two-part sum instead. The GetAverage methods divide those sums by the
 * total count.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;

internal sealed class UnderlineMetrics
{
    private readonly ZenbeMex.Underline underline;

    private float thicknessSum;

    private float offsetSum;

    private int count;

    /// <summary>
    /// Two running sums filled only by double-style runs, one for each entry of the array that
    /// GetDoubleThickness returns.
    /// </summary>
    private readonly float[] doubleThicknessSums = new float[2];

    internal UnderlineMetrics(BookmarkInfo info)
    {
        underline = info.ajlg().Underline;
    }

    internal void Accumulate(BookmarkInfo info)
    {
        // Hidden runs skip the style check, so they may carry any underline; they are measured
        // with dasi() for both thickness and offset.
        if (!info.ajlg().Hidden && info.ajlg().Underline != underline)
            throw new ArgumentException(StringTable.cgza(1247280894), StringTable.cgza(1247280858));

        // A run with no ajku() counts as one, otherwise its length is its weight. For example, a
        // 3-length run with thickness 2 and a 1-length run with thickness 6 give 12 / 4 = 3.
        int length = (info.ajku() == null) ? 1 : info.ajku().Length;
        FontRun fontRun = info.ajlu().fasd().dsas();
        FontLineMetrics metrics;
        ZenbeMex.Underline underlineMode;
        float fontSize = info.ajlg().ffxb(true);
        // Metrics come from a copy of the font resized to the run's size, so the sums follow each
        // run's actual size.
        if (fontSize != fontRun.GetSize())
        {
            fontRun = fontRun.WithSize(fontSize);
        }

        metrics = fontRun.GetDecoration();
        underlineMode = info.ajlg().Underline;
        bool hidden = info.ajlg().Hidden;
        thicknessSum += GetThickness(metrics, underlineMode, hidden) * length;
        // Visible runs whose style erzn classifies feed the two-part sums instead of the offset.
        // GetDoubleThickness throws for anything but Double and WavyDouble, so erzn must be true
        // only for those two.
        if (hidden || !UnderlineClassifier.erzn(info.ajlg().Underline))
        {
            offsetSum += GetOffset(metrics, underlineMode, hidden) * length;
        }
        else
        {
            float[] array = GetDoubleThickness(metrics, underlineMode);
            doubleThicknessSums[0] += array[0] * length;
            doubleThicknessSums[1] += array[1] * length;
        }

        count += length;
    }

    private static float GetThickness(FontLineMetrics metrics, ZenbeMex.Underline mode, bool hidden)
    {
        // Any visible style not listed below throws InvalidOperationException.
        if (hidden)
            return metrics.dasi();

        float result;
        switch (mode)
        {
            case Underline.Single:
            case Underline.Words:
            case Underline.Dotted:
            case Underline.Dash:
            case Underline.DotDash:
            case Underline.DotDotDash:
            case Underline.DashLong:
                result = metrics.dasd();
                break;
            case Underline.Thick:
            case Underline.DottedHeavy:
            case Underline.DashHeavy:
            case Underline.DotDashHeavy:
            case Underline.DotDotDashHeavy:
            case Underline.DashLongHeavy:
                result = metrics.dase();
                break;
            case Underline.Double:
                result = metrics.dasf();
                break;
            case Underline.Wavy:
            case Underline.WavyHeavy:
                result = metrics.dasg();
                break;
            case Underline.WavyDouble:
                result = metrics.dash();
                break;
            default: throw new InvalidOperationException(StringTable.cgza(1247280855));
        }
        return result;
    }

    /// <summary>
    /// Double and WavyDouble are absent here and throw when visible, which is why Accumulate sends
    /// them to GetDoubleThickness instead.
    /// </summary>
    private static float GetOffset(FontLineMetrics metrics, ZenbeMex.Underline mode, bool hidden)
    {
        float result;
        if (hidden)
            result = metrics.dasi();
        else
        {
            switch (mode)
            {
                case Underline.Single:
                case Underline.Words:
                case Underline.Dotted:
                case Underline.Dash:
                case Underline.DotDash:
                case Underline.DotDotDash:
                case Underline.DashLong:
                    result = metrics.dasi();
                    break;
                case Underline.Thick:
                case Underline.DottedHeavy:
                case Underline.DashHeavy:
                case Underline.DotDashHeavy:
                case Underline.DotDotDashHeavy:
                case Underline.DashLongHeavy:
                    result = metrics.dasj();
                    break;
                case Underline.Wavy:
                case Underline.WavyHeavy:
                    result = metrics.dask();
                    break;
                default: throw new InvalidOperationException(StringTable.cgza(1247280855));
            }
        }
        return result;
    }

    private static float[] GetDoubleThickness(FontLineMetrics metrics, ZenbeMex.Underline mode)
    {
        float[] result;
        switch (mode)
        {
            case Underline.Double:
                result = metrics.dasl();
                break;
            case Underline.WavyDouble:
                result = metrics.dasm();
                break;
            default: throw new InvalidOperationException(StringTable.cgza(1247280855));
        }
        return result;
    }

    /// <summary>
    /// Divides by the summed run lengths. With no Accumulate call, count is zero and float division
    /// gives NaN rather than throwing.
    /// </summary>
    internal float GetAverageThickness()
    {
        return thicknessSum / count;
    }

    internal float GetAverageOffset()
    {
        return offsetSum / count;
    }

    /// <summary>
    /// Works on a copy, so the running sums stay intact and later Accumulate calls keep adding to
    /// them.
    /// </summary>
    internal float[] GetAverageDoubleThickness()
    {
        float[] array = new float[doubleThicknessSums.Length];
        doubleThicknessSums.CopyTo(array, 0);
        array[0] /= count;
        array[1] /= count;
        return array;
    }
}
