/// <summary>
/// Sets its context to the factory's byyl result for dvsi(), cast to ILineSpacing.
/// </summary>
internal sealed class DefaultInitializer : ContextBase
{
	public DefaultInitializer()
	{
	}

	protected override void ConfigureFromSource()
	{
		this.SetContext((ILineSpacing)ViewFactory.byyl(this.dvsi()));
	}
}
