/// <summary>
/// Process-wide holder of two replaceable services, created once in the static constructor with
/// default implementations; GetInstance always returns that one object, and each setter swaps its
/// service for every later caller.
/// </summary>
internal sealed class Services
{
	private static Services instance;
	private PrimaryService primary;
	private IPageInfoProvider secondary;

	static Services()
	{
		instance = new Services();
	}

	private Services()
	{
		this.primary = new DefaultPrimaryService();
		this.secondary = new HandlerFactory();
	}

	public static Services GetInstance()
	{
		return instance;
	}

	public PrimaryService GetPrimary()
	{
		return this.primary;
	}

	public void SetPrimary(PrimaryService value)
	{
		this.primary = value;
	}

	public IPageInfoProvider GetSecondary()
	{
		return this.secondary;
	}

	public void SetSecondary(IPageInfoProvider value)
	{
		this.secondary = value;
	}
}
