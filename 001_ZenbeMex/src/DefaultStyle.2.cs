/// <summary>
/// FilteredSelector created with fixed arguments: a looked-up name, false, null and
/// ArrayHelper3.ejks.
/// </summary>
internal sealed class DefaultStyle : FilteredSelector
{
    internal DefaultStyle()
      : base(StringTable2.Lookup(-2076438597), false, null, ArrayHelper3.ejks)
    {
    }
}
