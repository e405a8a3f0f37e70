/// <summary>
/// Gives typed read access to six settings held in a PropertyStore2. Each method fetches one key
/// through the base class's GetValue and casts it, so a stored value of another type makes that
/// method throw.
/// </summary>
internal sealed class AttributeReader : SettingsAccessorBase
{
    public AttributeReader(PropertyStore2 d)
        : base(d)
    {
    }

    internal ProgressDisplay GetSummary()
    {
        return (ProgressDisplay)GetValue(PropertyKey2.Summary);
    }

    internal bool IsEnabled()
    {
        return (bool)GetValue(PropertyKey2.Enabled);
    }

    internal bool IsHidden()
    {
        return (bool)GetValue(PropertyKey2.Hidden);
    }

    public string GetTitle()
    {
        return (string)GetValue(PropertyKey2.Title);
    }

    internal LabelPlacement GetPrimaryValue()
    {
        return (LabelPlacement)GetValue(PropertyKey2.PrimaryValue);
    }

    internal LabelPlacement GetSecondaryValue()
    {
        return (LabelPlacement)GetValue(PropertyKey2.SecondaryValue);
    }
}
