/// <summary>
/// Describes a page-policy CSS property whose allowed keywords map to Start, First and Last, with
/// Start as the default. IsEnabled always returns false. The keyword dictionary is built once in
/// the static constructor and shared by every instance.
/// </summary>
internal sealed class PagePolicyOption : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> choices;

	static PagePolicyOption()
	{
		choices = new NamedDictionary<ValueCodeBase>();
		choices.Set(StringTable.GetString(1522940283), CssValues.CssValueSet.Start);
		choices.Set(StringTable.GetString(1522940232), CssValues.CssValueSet.First);
		choices.Set(StringTable.GetString(1522940220), CssValues.CssValueSet.Last);
	}

	public PagePolicyOption()
	{
	}

	public override string DisplayName()
	{
		return StringTable.GetString(1522946680);
	}

	public override CssProperty2 Category()
	{
		return CssProperty2.PagePolicy;
	}

	public override bool IsEnabled()
	{
		return false;
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.Start;
	}

	public override NamedDictionary<ValueCodeBase> Choices()
	{
		// Returns the shared static dictionary itself, so any change made through it affects all
		// instances.
		return choices;
	}
}
