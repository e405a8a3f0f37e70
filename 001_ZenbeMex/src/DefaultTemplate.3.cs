/// <summary>
/// A FilteredSelector built from one looked-up string, false, null and ArrayHelper3.ejkw.
/// </summary>
internal sealed class DefaultTemplate : FilteredSelector
{
	internal DefaultTemplate() : base(StringTable2.Lookup(-2076428867), false, null, ArrayHelper3.ejkw)
	{
	}
}
