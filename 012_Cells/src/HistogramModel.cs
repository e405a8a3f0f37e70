/// <summary>
/// Answers per-index and range queries from two CountTable instances built over the same sheet and
/// count, one with a TableSource from the workbook and one with a Quantizer of 100.0. Index, sum,
/// weight and average calls read the first table, and weight and average divide by pixelsPerUnit
/// from UnitConverter3.msv(). Ratio calls read the second table and pass the result through
/// quantizer.zah. SetRatios rewrites elements 1 and 2 of the caller's array in place: each is
/// divided by 100 and quantized before storing, then converted back, multiplied by 100 and
/// truncated to int.
/// </summary>
internal sealed class HistogramModel : IStatisticsProvider
{
	[Tracked]
	private readonly Workbook3 workbook;

	private readonly double pixelsPerUnit;

	private readonly CountTable indexTable;

	private readonly CountTable ratioTable;

	private readonly Quantizer quantizer;

	internal HistogramModel(Worksheet2 sheet, int count)
	{
		workbook = sheet.aihd();
		pixelsPerUnit = UnitConverter3.msv();
		indexTable = new CountTable(sheet, count, new TableSource(workbook, sheet.workbook.opp()));
		quantizer = new Quantizer(100.0);
		ratioTable = new CountTable(sheet, count, quantizer);
	}

	public bool IsSet(int index)
	{
		return ratioTable.ablb(index) > 0;
	}

	public double GetRatio(int index)
	{
		return quantizer.zah(ratioTable.ablb(index));
	}

	public int GetIndex(int index)
	{
		return indexTable.ablb(index);
	}

	public double GetWeight(int index)
	{
		return GetIndex(index) / pixelsPerUnit;
	}

	public double CompareItems(int first, int last)
	{
		return quantizer.zah(ratioTable.ablb(first, last));
	}

	public int SumRange(int first, int last)
	{
		return indexTable.ablb(first, last);
	}

	public double AverageRange(int first, int last)
	{
		return SumRange(first, last) / pixelsPerUnit;
	}

	public void SetFlags(int[] values)
	{
		indexTable.ablb(values);
	}

	public void SetRatios(int[] values)
	{
		values[1] = quantizer.zah(values[1] / 100.0);
		values[2] = quantizer.zah(values[2] / 100.0);
		ratioTable.ablb(values);
		values[1] = (int)(quantizer.zah(values[1]) * 100.0);
		values[2] = (int)(quantizer.zah(values[2]) * 100.0);
	}
}
