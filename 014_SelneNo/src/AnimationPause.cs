/// <summary>
/// Provides the pause properties of a style source.
/// </summary>
internal sealed partial class AnimationPause : StyleSourceBase
{
    /// <summary>
    /// Returns a reader over the given style source. Both pause properties are read from it through
    /// GetMetric.
    /// </summary>
    internal static AnimationPause Create(StyleSource configValidator)
    {
        return new AnimationPause(configValidator);
    }

    /// <summary>
    /// Retrieves the value of the <c>pause-after</c> property.
    /// </summary>
    /// <returns>
    /// A <see cref="SizedStyleKey"/> representing the pause that occurs after an utterance.
    /// </returns>
    public SizedStyleKey GetPauseAfter()
        => GetMetric(CssProperty.PauseAfter);

    /// <summary>
    /// Retrieves the value of the <c>pause-before</c> property.
    /// </summary>
    /// <returns>
    /// A <see cref="SizedStyleKey"/> representing the pause that occurs before an utterance.
    /// </returns>
    public SizedStyleKey GetPauseBefore()
        => GetMetric(CssProperty.PauseBefore);
}
