internal sealed class NamedItem2 : ValueItemBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NamedItem2"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    internal NamedItem2(string value) : base(value)
    {
    }

    /// <summary>
    /// The display name is a fixed string and does not depend on the value.
    /// </summary>
    [ZenbeMex.XAttr.DisplayName]
    protected override string GetDisplayName()
    {
        return StringTable2.Lookup(-2076739239);
    }
}
