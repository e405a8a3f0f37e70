/// <summary>
/// Mutable holder for two Color2 values, a primary and a secondary, with plain getters and setters.
/// Both hold Color2's default value until they are set.
/// </summary>
internal sealed class ItemPair3
{
    #region Fields

    private Color2 primaryItem;
    private Color2 secondaryItem;

    #endregion
    #region Properties

    public Color2 GetPrimaryItem()
    {
        return primaryItem;
    }

    public void SetPrimaryItem(Color2 multInfo)
    {
        primaryItem = multInfo;
    }

    public Color2 GetSecondaryItem()
    {
        return secondaryItem;
    }

    public void SetSecondaryItem(Color2 multVector)
    {
        secondaryItem = multVector;
    }

    #endregion
}
