/// <summary>
/// Holds three mutable values behind plain getters and setters; the constructor sets mode to
/// DoublePoint.MinValue, cache to a new AffineTransform and journal to a new ContentHolder, so each
/// starts non-null.
/// </summary>
internal sealed class ComponentHolder2
{
	private DoublePoint mode;

	private AffineTransform cache;

	private ContentHolder journal;

	public ComponentHolder2()
	{
		SetCache(new AffineTransform());
		mode = DoublePoint.MinValue;
		SetJournal(new ContentHolder());
	}

	public DoublePoint GetMode()
	{
		return mode;
	}

	public void SetMode(DoublePoint value)
	{
		mode = value;
	}

	public AffineTransform GetCache()
	{
		return cache;
	}

	public void SetCache(AffineTransform value)
	{
		cache = value;
	}

	internal ContentHolder GetJournal()
	{
		return journal;
	}

	internal void SetJournal(ContentHolder value)
	{
		journal = value;
	}
}
