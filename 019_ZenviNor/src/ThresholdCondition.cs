/// <summary>
/// Represents a condition on the view width.
/// </summary>
internal sealed class ThresholdCondition : ZeroValueMatcher
{
    /// <summary>
    /// Checks whether the view width does not exceed the threshold.
    /// </summary>
    /// <param name="options">Render options.</param>
    /// <returns>True if the threshold is not exceeded.</returns>
    public override bool Matches(RenderOptions4 options)
    {
        // The width matches when it is at most the threshold, so a threshold of 800 accepts a view
        // 800 wide.
        float threshold = this.GetResolved().ToSingle();
        return threshold >= options.GetViewSize().GetX();
    }
}
