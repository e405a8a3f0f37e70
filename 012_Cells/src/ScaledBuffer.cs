/// <summary>
/// Maps indices through a Transformer and a Scaler built with 100.0, then converts results with
/// Bits.apnl using the grid's cache key. Single and paired lookups share one path:
/// transformer.cawi, scaler.smm, then apnl; HasValue only checks that cawi is positive. When halved
/// is set, index results are doubled by a left shift (apnl giving 7 yields 14), Process inputs are
/// halved first, and normalized methods divide by half the DpiSettings figure. Process and
/// ProcessScaled rewrite elements 1 and 2 of an array of at least three around a
/// transformer.cawi(values) call; ProcessScaled uses hundredths instead of Bits.
/// </summary>
internal sealed class ScaledBuffer : IMetricTable
{
	[Exclude]
	private readonly CacheKey cacheKey;

	private readonly bool halved;

	private readonly double divisor;

	private readonly Transformer transformer;

	private readonly Scaler scaler;

	internal ScaledBuffer(CellGrid grid, int index)
	{
		cacheKey = grid.aclj();
		halved = grid.acjh.aqmr();
		divisor = (halved ? (DpiSettings.agpo() / 2.0) : DpiSettings.agpo());
		scaler = new Scaler(100.0);
		transformer = new Transformer(grid, index, scaler);
	}

	public bool HasValue(int index)
	{
		return transformer.cawi(index) > 0;
	}

	public double GetScaled(int index)
	{
		return scaler.smm(transformer.cawi(index));
	}

	public int GetIndex(int index)
	{
		if (halved)
		{
			return Bits.apnl(GetScaled(index), cacheKey) << 1;
		}
		return Bits.apnl(GetScaled(index), cacheKey);
	}

	public double GetNormalized(int index)
	{
		return Bits.apnl(GetScaled(index), cacheKey) / divisor;
	}

	public double GetValue(int first, int second)
	{
		return scaler.smm(transformer.cawi(first, second));
	}

	public int GetIndexAt(int first, int second)
	{
		if (halved)
		{
			return Bits.apnl(GetValue(first, second), cacheKey) << 1;
		}
		return Bits.apnl(GetValue(first, second), cacheKey);
	}

	public double GetNormalizedAt(int first, int second)
	{
		return Bits.apnl(GetValue(first, second), cacheKey) / divisor;
	}

	public void Process(int[] values)
	{
		values[1] = scaler.smm(Bits.apnk(halved ? (values[1] >> 1) : values[1], cacheKey));
		values[2] = scaler.smm(Bits.apnk(halved ? (values[2] >> 1) : values[2], cacheKey));
		transformer.cawi(values);
		values[1] = Bits.apnl(scaler.smm(values[1]), cacheKey);
		values[2] = Bits.apnl(scaler.smm(values[2]), cacheKey);
		if (halved)
		{
			values[1] <<= 1;
			values[2] <<= 1;
		}
	}

	public void ProcessScaled(int[] values)
	{
		values[1] = scaler.smm(values[1] / 100.0);
		values[2] = scaler.smm(values[2] / 100.0);
		transformer.cawi(values);
		values[1] = (int)(scaler.smm(values[1]) * 100.0);
		values[2] = (int)(scaler.smm(values[2]) * 100.0);
	}
}
