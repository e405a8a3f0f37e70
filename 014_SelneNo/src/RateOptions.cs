internal sealed partial class RateOptions : FilterOptionsBase
{
	public RateOptions()
	{
		// The default of 0.1 is the lowest rate SetRate accepts, so a fresh instance starts at the
		// bottom of the valid range.
		this.rate = 0.1;
	}

	internal RateOptions(IGenericEdge a0) : base(a0)
	{
		this.rate = 0.1;
	}

	public override string Description => ImagingResourceLoader.GetResourceDescription(-885704740);

	public override int FilterId => 1097092723;

	public PixelSource GetSource() => this.source;

	public void SetSource(PixelSource a0)
	{
		this.source = a0;
	}

	public double GetRate() => this.rate;

	public void SetRate(double a0)
	{
		// Both bounds are inclusive: 0.1 and 400 are stored, while 0.05 or 400.5 throw and leave
		// the previous rate unchanged.
		if (a0 < 0.1 || a0 > 400d)
		{
			throw new System.ArgumentException(ImagingResourceLoader.GetResourceDescription(-885704728));
		}
		this.rate = a0;
	}

	public bool GetEnabled() => this.enabled;

	public void SetEnabled(bool a0)
	{
		this.enabled = a0;
	}
}
