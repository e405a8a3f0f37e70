/// <summary>
/// Holds a single shared instance, created by the static field initializer, that builds five stores
/// lazily: each Get method creates its store with the parameterless constructor on the first call
/// and returns that same object on every later call.
/// </summary>
internal sealed class ServiceRegistry
{
	private vkm primaryStore;

	private cnb secondaryStore;

	private vxq tertiaryStore;

	private abfr quaternaryStore;

	private abw quinaryStore;

	private static ServiceRegistry instance = new ServiceRegistry();

	public static ServiceRegistry GetInstance()
	{
		return instance;
	}

	public vkm GetPrimaryStore()
	{
		if (this.primaryStore == null)
		{
			this.primaryStore = new vkm();
		}
		return this.primaryStore;
	}

	public cnb GetSecondaryStore()
	{
		if (this.secondaryStore == null)
		{
			this.secondaryStore = new cnb();
		}
		return this.secondaryStore;
	}

	public vxq GetTertiaryStore()
	{
		if (this.tertiaryStore == null)
		{
			this.tertiaryStore = new vxq();
		}
		return this.tertiaryStore;
	}

	public abfr GetQuaternaryStore()
	{
		if (this.quaternaryStore == null)
		{
			this.quaternaryStore = new abfr();
		}
		return this.quaternaryStore;
	}

	public abw GetQuinaryStore()
	{
		if (this.quinaryStore == null)
		{
			this.quinaryStore = new abw();
		}
		return this.quinaryStore;
	}
}
