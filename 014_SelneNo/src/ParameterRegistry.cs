/// <summary>
/// Exposes two settings through the base entries list: each ActionBinding pairs a getter and setter
/// delegate with the setting's type and a key, so the values can be read and written as plain
/// objects through those entries.
/// </summary>
internal sealed class ParameterRegistry : PropertyContainer
{
    private PrimarySetting primary;

    private WebpPropertyBindings secondary;

    public PrimarySetting GetPrimary()
	{
		return primary;
	}

	public void SetPrimary(PrimarySetting a)
	{
		primary = a;
	}

	public WebpPropertyBindings GetSecondary()
	{
		return secondary;
	}

	public void SetSecondary(WebpPropertyBindings a)
	{
		secondary = a;
	}

	public ParameterRegistry()
	{
		base.entries.Add(new ActionBinding(GetPrimaryValue, SetPrimaryValue, typeof(PrimarySetting), new string[] { "[FDD1F92A-29AF-449B-B047-19E28D0BBBDC]" }));
		base.entries.Add(new ActionBinding(GetSecondaryValue, SetSecondaryValue, typeof(WebpPropertyBindings), new string[] { "[FE6B8687-0E3E-4750-AF77-535365712DCE]" }));
	}

	private object GetPrimaryValue()
	{
		return GetPrimary();
	}

	private void SetPrimaryValue(object a)
	{
		// The cast throws InvalidCastException if a value of another type comes in through the
		// binding.
		SetPrimary((PrimarySetting)a);
	}

	private object GetSecondaryValue()
	{
		return GetSecondary();
	}

	private void SetSecondaryValue(object a)
	{
		SetSecondary((WebpPropertyBindings)a);
	}
}
