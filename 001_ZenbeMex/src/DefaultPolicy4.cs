/// <summary>
/// FilteredSelector preset whose base settings are all fixed constants.
/// </summary>
internal sealed class DefaultPolicy4 : FilteredSelector
{
    internal DefaultPolicy4()
        : base(StringTable2.Lookup(-2076720661), true, new NumericValue(1d), ArrayHelper3.KindRuleThree)
    {
    }
}
