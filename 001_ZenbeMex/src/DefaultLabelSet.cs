/// <summary>
/// Default set of labels.
/// </summary>
internal sealed class DefaultLabelSet : NamedAttributeBase
{
    /// <summary>
    /// Passes five fixed strings in the order of the base constructor's parameters.
    /// </summary>
    internal DefaultLabelSet() : base(StringTable.Get(1247611784), StringTable.Get(1247617128), StringTable.Get(1247619012), StringTable.Get(1247618825), StringTable.Get(1247618663))
    {
    }
}
