/*
 * Gathers doubles through DoubleSink and, in Target, computes one statistic over the first blui
 * samples, chosen by the FunctionId fixed at construction. Logical values are requested from the
 * base only for STDEVA and STDEVPA, and text never. Sample standard deviations need two values and
 * population ones one, else DivByZero; AVEDEV and MEDIAN give NumberInvalid on none, and unlisted
 * functions return null.
 */
using System;

internal sealed class StatisticAggregate : DoubleSink {
	private FunctionId function;
	/// <summary>
	/// Passes 64 as the first base argument; the other constructor passes the given capacity
	/// instead.
	/// </summary>
	public StatisticAggregate(FunctionId function, bool option) : base(64, StatisticAggregate.IncludesLogicals(function), StatisticAggregate.IncludesText(function), option)
	{
		this.function = function;
	}
	public StatisticAggregate(int capacity, FunctionId function, bool option) : base(capacity, StatisticAggregate.IncludesLogicals(function), StatisticAggregate.IncludesText(function), option)
	{
		this.function = function;
	}
	private static bool IncludesLogicals(FunctionId function)
	{
		if (function != FunctionId.STDEVPA && function != FunctionId.STDEVA)
		{
			return false;
		}
		return true;
	}
	private static bool IncludesText(FunctionId function)
	{
		return false;
	}
	public override Cell2 Target()
	{
		switch (this.function)
		{
		case FunctionId.STDEV:
		case FunctionId.DSTDEV:
		case FunctionId.STDEVA:
		case FunctionId.STDEV_S:
			if (this.blui > 1)
			{
				return new NumberValue(StatisticsHelper.SampleStandardDeviation(this.samples, 0, this.blui));
			}
			return ErrorValue.DivByZero;
		case FunctionId.STDEVP:
		case FunctionId.DSTDEVP:
		case FunctionId.STDEVPA:
		case FunctionId.STDEV_P:
			if (this.blui > 0)
			{
				return new NumberValue(StatisticsHelper.PopulationStandardDeviation(this.samples, 0, this.blui));
			}
			return ErrorValue.DivByZero;
		case FunctionId.AVEDEV:
			if (this.blui > 0)
			{
				return new NumberValue(StatisticsHelper.MeanAbsoluteDeviation(this.samples, 0, this.blui));
			}
			return ErrorValue.NumberInvalid;
		case FunctionId.MEDIAN:
			return this.Median();
		case FunctionId.DEVSQ:
			return new NumberValue(StatisticsHelper.SumSquaredDeviations(this.samples, 0, this.blui));
		case FunctionId.SKEW:
			return StatisticsHelper.Skewness(this.samples, 0, this.blui);
		case FunctionId.KURT:
			return StatisticsHelper.Kurtosis(this.samples, 0, this.blui);
		default:
			return null;
		}
	}
	private Cell2 Median()
	{
		if (this.blui <= 0)
		{
			return ErrorValue.NumberInvalid;
		}
		// Sorts the stored samples in place, so they stay sorted for later calls.
		Array.Sort<double>(this.samples, 0, this.blui);
		int remainder = this.blui % 2;
		// An even count averages the two middle values: sorted 1, 2, 5, 9 gives middle 2 and (2 +
		// 5) / 2 = 3.5.
		if (remainder == 0)
		{
			int middle = this.blui / 2;
			return new NumberValue((this.samples[middle - 1] + this.samples[middle]) / 2.0);
		}
		// An odd count takes the centre: five samples use index 5 / 2 = 2.
		return new NumberValue(this.samples[this.blui / 2]);
	}
}
