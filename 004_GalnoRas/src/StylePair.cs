/// <summary>
/// Holds two GostEcPublicKey values, primary and secondary, set once in the constructor and read
/// back through the two getters.
/// </summary>
sealed class StylePair : ICipherParameters
{
    private readonly GostEcPublicKey _primary;
    private readonly GostEcPublicKey _secondary;

    /// <summary>
    /// Both keys are stored as given, with no null check.
    /// </summary>
    public StylePair(GostEcPublicKey primary, GostEcPublicKey secondary)
    {
        _primary = primary;
        _secondary = secondary;
    }

    // Methods
    public GostEcPublicKey GetPrimary()
    {
        var that = this;
        return that._primary;
    }

    public GostEcPublicKey GetSecondary()
    {
        var that = this;
        return that._secondary;
    }
}
