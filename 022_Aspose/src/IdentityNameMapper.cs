/// <summary>
/// String filter whose Transform hands back its input unchanged.
/// </summary>
internal sealed class IdentityNameMapper : StringFilterBase
{
	public IdentityNameMapper()
	{
	}

	protected override string Transform(string value)
	{
		return value;
	}
}
