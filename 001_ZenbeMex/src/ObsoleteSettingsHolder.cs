/// <summary>
/// Passes a fixed name, true, null and a checker built from three checkers to FilteredSelector; it
/// adds nothing else.
/// </summary>
internal sealed class ObsoleteSettingsHolder : FilteredSelector
{
	internal ObsoleteSettingsHolder()
		: base(StringTable2.Lookup(-2076428420), true, null, ArrayHelper3.CreateChecker(new IFlagChecker[] { ArrayHelper3.CreateChecker(ValueKind3.Primary), ArrayHelper3.DefaultChecker, ArrayHelper3.FallbackChecker }))
	{ }
}
