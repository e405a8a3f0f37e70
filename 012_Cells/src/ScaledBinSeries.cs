/*
 * Serves per-index and range values from a bow built over a worksheet, each read passing through
 * ablb, then the deu made with 100.0, then UnitConverter.lgk for integer results. When the
 * workbook's opp() is true, integer results are doubled by a left shift and unitSize is halved.
 * SetFlags and SetRatios convert array slots 1 and 2 in place, let bins.ablb act on the whole
 * array, then convert the same slots back.
 */
using bcr.cui;

internal sealed class ScaledBinSeries : IStatisticsProvider {
	[TrackedAttribute]
	private readonly Workbook3 workbook;
	private readonly bool halved;
	private readonly double unitSize;
	private readonly bow bins;
	private readonly deu scaler;
	internal ScaledBinSeries(Worksheet2 sheet, int index)
	{
		this.workbook = sheet.aihd();
		this.halved = sheet.workbook.opp();
		this.unitSize = this.halved ? (UnitConverter3.msv() / 2.0) : UnitConverter3.msv();
		this.scaler = new deu(100.0);
		this.bins = new bow(sheet, index, this.scaler);
	}
	public bool IsSet(int index)
	{
		// Only a strictly positive bin value counts as set; zero or negative reads as unset.
		return this.bins.ablb(index) > 0;
	}
	public double GetRatio(int index)
	{
		return this.scaler.zah((double)this.bins.ablb(index));
	}
	public int GetIndex(int index)
	{
		if (this.halved)
		{
			return UnitConverter.lgk(this.GetRatio(index), this.workbook) << 1;
		}
		return UnitConverter.lgk(this.GetRatio(index), this.workbook);
	}
	public double GetWeight(int index)
	{
		return UnitConverter.lgk(this.GetRatio(index), this.workbook) / this.unitSize;
	}
	public double CompareItems(int first, int last)
	{
		return this.scaler.zah((double)this.bins.ablb(first, last));
	}
	public int SumRange(int first, int last)
	{
		if (this.halved)
		{
			return UnitConverter.lgk(this.CompareItems(first, last), this.workbook) << 1;
		}
		return UnitConverter.lgk(this.CompareItems(first, last), this.workbook);
	}
	public double AverageRange(int first, int last)
	{
		return UnitConverter.lgk(this.CompareItems(first, last), this.workbook) / this.unitSize;
	}
	public void SetFlags(int[] values)
	{
		// Halving uses >> 1 before lgj, so an odd input such as 7 becomes 3 and its low bit is
		// lost.
		values[1] = this.scaler.zah((double)UnitConverter.lgj(this.halved ? (values[1] >> 1) : values[1], this.workbook));
		values[2] = this.scaler.zah((double)UnitConverter.lgj(this.halved ? (values[2] >> 1) : values[2], this.workbook));
		this.bins.ablb(values);
		values[1] = UnitConverter.lgk(this.scaler.zah((double)values[1]), this.workbook);
		values[2] = UnitConverter.lgk(this.scaler.zah((double)values[2]), this.workbook);
		if (this.halved)
		{
			values[1] <<= 1;
			values[2] <<= 1;
		}
	}
	public void SetRatios(int[] values)
	{
		// Slots are divided by 100 on the way in and multiplied back after ablb, with the int cast
		// truncating any fraction.
		values[1] = this.scaler.zah((double)values[1] / 100.0);
		values[2] = this.scaler.zah((double)values[2] / 100.0);
		this.bins.ablb(values);
		values[1] = (int)(this.scaler.zah((double)values[1]) * 100.0);
		values[2] = (int)(this.scaler.zah((double)values[2]) * 100.0);
	}
}
