/// <summary>
/// Creates one DefaultComponentHandler bound to this host at construction and returns it from
/// GetService.
/// </summary>
internal sealed class ServiceHost : cxv
{
	public override ShapeRenderer9 GetService()
	{
		return this.service;
	}

	public ServiceHost()
	{
		this.service = new DefaultComponentHandler(this);
	}

	private readonly ShapeRenderer9 service;
}
