/// <summary>
/// Holds one boolean flag and four ArcDirection values behind plain getters and setters, with no
/// validation or side effects. The three numbered weights default to CounterClockwise, the fallback
/// weight defaults to Clockwise, and the flag defaults to false.
/// </summary>
[Label]
internal sealed class DisplaySettings
{
    private bool isEnabledFlag;

    private ArcDirection primaryWeight = ArcDirection.CounterClockwise;

    private ArcDirection secondaryWeight = ArcDirection.CounterClockwise;

    private ArcDirection tertiaryWeight = ArcDirection.CounterClockwise;

    /// <summary>
    /// Unlike the other three weights, this one defaults to Clockwise, so code that reads it before
    /// any setter runs gets the opposite direction.
    /// </summary>
    private ArcDirection fallbackWeight = ArcDirection.Clockwise;

    public DisplaySettings()
    {
    }

    #region Public Properties

    public ArcDirection PrimaryWeight()
    {
        return this.primaryWeight;
    }

    public void SetPrimaryWeight(ArcDirection value)
    {
        this.primaryWeight = value;
    }

    public ArcDirection SecondaryWeight()
    {
        return this.secondaryWeight;
    }

    public void SetSecondaryWeight(ArcDirection value)
    {
        this.secondaryWeight = value;
    }

    public ArcDirection TertiaryWeight()
    {
        return this.tertiaryWeight;
    }

    public void SetTertiaryWeight(ArcDirection value)
    {
        this.tertiaryWeight = value;
    }

    public bool IsEnabledFlag()
    {
        return this.isEnabledFlag;
    }

    public void SetIsEnabledFlag(bool value)
    {
        this.isEnabledFlag = value;
    }

    public ArcDirection FallbackWeight()
    {
        return this.fallbackWeight;
    }

    public void SetFallbackWeight(ArcDirection value)
    {
        this.fallbackWeight = value;
    }
    #endregion
}
