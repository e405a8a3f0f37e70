/// <summary>
/// A fixed selector built from a looked-up name, a true flag, a null third argument, and the three
/// ArrayHelper3 flag checkers combined through ejlc.
/// </summary>
internal sealed class DefaultStyleDefinition : FilteredSelector
{
	internal DefaultStyleDefinition()
		: base(StringTable2.Lookup(-2076428492), true, null, ArrayHelper3.ejlc(new IFlagChecker[] { ArrayHelper3.ejkw, ArrayHelper3.ejkx, ArrayHelper3.ejky }))
	{
	}
}
