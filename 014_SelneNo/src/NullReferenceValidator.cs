/// <summary>
/// Matches only when the config has no child; the string argument is ignored.
/// </summary>
internal sealed class NullReferenceValidator : NamedDicomElementBase
{
	public NullReferenceValidator()
		: base(StringTable.GetString(1522946000))
	{
	}

	public override bool Matches(IScopedConfig a, string b)
	{
		return a.GetChild() == null;
	}
}
