/*
 * Computes tick positions for a logarithmic chart axis: major ticks step through powers of the
 * major unit, and minor ticks fill each cycle with multiples. AdjustTicks must run before
 * BuildMinorTicks, because it sets the minimum, maximum and majorUnit fields that the minor pass
 * reads. Bounds fixed on the axis are kept; automatic bounds come from the first and last label
 * and are widened to whole powers of the log base.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class LogarithmicAxisScaling : AxisScale2
{
    private bool minimumFixed;
    private bool maximumFixed;
    private bool majorUnitFixed;
    private double minimum;
    private double maximum;
    private double majorUnit;

    public LogarithmicAxisScaling(ChartAxis axis) : base(axis)
    {
    }

    /// <summary>
    /// With minimum 1, maximum 1000 and majorUnit 10, i starts at 0 and the ticks 1, 10, 100 and
    /// 1000 are made; the loop stops once a value reaches the maximum. A value past a fixed maximum
    /// that adye does not match to it becomes a BoundaryTick at the maximum instead.
    /// </summary>
    protected override DataPoint[] AdjustTicks(DataPoint[] sourceLabels)
    {
        this.InitializeScale(sourceLabels);
        this.maximum = this.maximumFixed ? this.maximum : this.RoundUpToPower(this.maximum);
        this.minimum = this.minimumFixed ? this.minimum : this.RoundDownToPower(this.minimum);
        double i = System.Math.Log(this.minimum, this.majorUnit);
        System.Collections.Generic.List<DataPoint> labels = new System.Collections.Generic.List<DataPoint>();
        int index = 0;
        // Starting at double.MinValue makes the loop body run at least once.
        double majLabelValue = double.MinValue;
        while (majLabelValue < this.maximum) {
            majLabelValue = System.Math.Pow(this.majorUnit, i);
            DataPoint skipped;
            if (majLabelValue > this.maximum && !MathUtil.adye(majLabelValue, this.maximum)) {
                skipped = new BoundaryTick(index, this.maximum, false);
            } else {
                skipped = new GridTick(index, majLabelValue, this.ceao.fdnl(), this.ceao.fdoo());
            }
            labels.Add(skipped);
            index++;
            i = i + 1;
        }
        return labels.ToArray();
    }

    /// <summary>
    /// Crosses at 1 when the range spans it, otherwise at the bound nearest 1; for a range of 0.01
    /// to 0.5 the cross value is 0.5.
    /// </summary>
    protected override double GetAutoCrossValue()
    {
        if (this.GetMaxValue() < 1) {
            return this.GetMaxValue();
        }
        if (this.GetMinValue() > 1) {
            return this.GetMinValue();
        }
        return 1;
    }

    /// <summary>
    /// Base 10, input 250: the log is 2.40, which rounds to 2; 100 is below 250, so the power rises
    /// to 3 and 1000 is returned.
    /// </summary>
    private double RoundUpToPower(double maxLogScaleValue)
    {
        double logPower = System.Math.Round(System.Math.Log(maxLogScaleValue, this.GetLogBase()));
        double maxLogScaleValueLog = System.Math.Pow(this.GetLogBase(), logPower);
        while (maxLogScaleValueLog < maxLogScaleValue) {
            logPower++;
            maxLogScaleValueLog = System.Math.Pow(this.GetLogBase(), logPower);
        }
        return maxLogScaleValueLog;
    }

    /// <summary>
    /// Mirrors RoundUpToPower but steps downward; inputs that MathUtil.adyf matches to 0, or adyg
    /// matches to 1, give 1. Base 10, input 350: the log rounds to power 3, 1000 exceeds 350, so
    /// the power drops and 100 is returned.
    /// </summary>
    private double RoundDownToPower(double minLogScaleValue)
    {
        if (MathUtil.adyf(minLogScaleValue, 0.0) || MathUtil.adyg(minLogScaleValue, 1.0)) {
            return 1;
        }
        double logPower = System.Math.Round(System.Math.Log(minLogScaleValue, this.GetLogBase()));
        double minLogScaleValueLog = System.Math.Pow(this.GetLogBase(), logPower);
        while (minLogScaleValueLog > minLogScaleValue) {
            logPower--;
            minLogScaleValueLog = System.Math.Pow(this.GetLogBase(), logPower);
        }
        return minLogScaleValueLog;
    }

    private void InitializeScale(DataPoint[] sourceLabels)
    {
        this.minimumFixed = !this.ceao.Scaling.Minimum.IsAuto;
        this.maximumFixed = !this.ceao.Scaling.Maximum.IsAuto;
        this.majorUnitFixed = !this.ceao.MajorUnitIsAuto;
        this.minimum = this.minimumFixed ? this.ceao.Scaling.Minimum.Value : sourceLabels[0].aamt();
        this.maximum = this.maximumFixed ? this.ceao.Scaling.Maximum.Value : sourceLabels[sourceLabels.Length - 1].aamt();
        this.majorUnit = this.majorUnitFixed ? this.ceao.MajorUnit : this.GetLogBase();
        if (MathUtil.adyf(this.majorUnit, 1)) {
            this.majorUnit = this.GetLogBase();
        }
    }

    protected override DataPoint[] BuildMinorTicks()
    {
        System.Collections.Generic.List<DataPoint> labels = new System.Collections.Generic.List<DataPoint>();
        // Logarithms are undefined for these values, so no minor ticks are produced.
        if (this.minimum <= 0 || this.maximum <= 0 || this.GetLogBase() <= 1) {
            return labels.ToArray();
        }
        int index = 0;
        double minorValue = System.Math.Max(this.ceao.MinorUnitIsAuto ? this.majorUnit : this.ceao.MinorUnit, this.GetLogBase());
        int nPower = (int)System.Math.Log(minorValue, this.GetLogBase());
        double cycleValue;
        // For a minor value of 10 on base 10, nPower is 1 and cycleValue is 10. With minimum 1 the
        // first cycle yields 1 to 9, the next 10 to 90, and so on.
        cycleValue = minorValue / System.Math.Pow(this.GetLogBase(), nPower - 1);
        double cycleAxisPos = this.minimum / this.GetLogBase();
        double majLabelValue = cycleValue * cycleAxisPos;
        while (MathUtil.adyf(majLabelValue, this.maximum)) {
            for (int i = 1; i < this.GetLogBase(); i++) {
                double miniLabel = majLabelValue * i;
                if (miniLabel > this.maximum) {
                    majLabelValue = miniLabel;
                    break;
                }
                DataPoint skipped = new GridTick(index, miniLabel, this.ceao.fdnl(), this.ceao.fdoo());
                labels.Add(skipped);
                index++;
            }
            majLabelValue = majLabelValue * cycleValue;
        }
        return labels.ToArray();
    }

    private double GetLogBase()
    {
        return this.ceao.Scaling.LogBase;
    }

    /// <summary>
    /// Measured in powers of the base: a range of 1 to 1000 on base 10 gives 3.
    /// </summary>
    internal override double GetSpan()
    {
        return System.Math.Abs(System.Math.Log(this.GetMaxValue(), this.GetLogBase()) - System.Math.Log(this.GetMinValue(), this.GetLogBase()));
    }
}
