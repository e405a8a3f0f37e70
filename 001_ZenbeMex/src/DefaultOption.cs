/// <summary>
/// Configures the base selector with a looked-up name, false, no third value and ArrayHelper3.ejks,
/// and adds nothing else.
/// </summary>
internal sealed class DefaultOption : FilteredSelector
{
    internal DefaultOption() : base(StringTable2.Lookup(-2076439396), false, null, ArrayHelper3.ejks)
    {
    }
}
