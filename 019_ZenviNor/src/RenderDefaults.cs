/// <summary>
/// Abstract base that keeps drawing options behind get/set pairs. Its constructor sets tolerance
/// 0.007, scale 1.15 and enabled false. Flagged starts false, and its setter is internal.
/// </summary>
internal abstract class RenderDefaults : IDrawOptions
{
	protected RenderDefaults()
	{
		this.SetTolerance(0.007);
		this.SetScale(1.15);
		this.SetEnabled(false);
	}

	public double GetTolerance()
	{
		return this.tolerance;
	}

	public void SetTolerance(double value)
	{
		this.tolerance = value;
	}

	public double GetScale()
	{
		return this.scale;
	}

	public void SetScale(double value)
	{
		this.scale = value;
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public bool GetFlagged()
	{
		return this.flagged;
	}

	internal void SetFlagged(bool value)
	{
		this.flagged = value;
	}

	private double tolerance;

	private double scale;

	private bool enabled;

	private bool flagged;
}
