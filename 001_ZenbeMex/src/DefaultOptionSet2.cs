/// <summary>
/// Builds a FilteredSelector from a looked-up name, a true flag, the Standard kind and a checker
/// combining a Standard-kind checker with the default checker.
/// </summary>
internal sealed class DefaultOptionSet2 : FilteredSelector
{
    internal DefaultOptionSet2()
        : base(StringTable2.Lookup(-2076430143), true, ValueKind3.Standard,
            ArrayHelper3.CreateChecker(new IFlagChecker[] { ArrayHelper3.CreateChecker(ValueKind3.Standard), ArrayHelper3.DefaultChecker }))
    {
    }
}
