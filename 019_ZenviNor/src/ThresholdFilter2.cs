/// <summary>
/// Handler that applies only when the resolution reaches a threshold.
/// </summary>
internal sealed class ThresholdFilter2 : FormatHandler
{
    /// <summary>
    /// Threshold read from the command.
    /// </summary>
    private float threshold;

    /// <summary>
    /// Initializes a new instance of the <see cref="ThresholdFilter2"/> class.
    /// </summary>
    /// <param name="text">Argument data text</param>
    /// <param name="command">Parent command</param>
    public ThresholdFilter2(string text, CodedValue command)
        : base(text, command)
    {
        // The threshold is read once, when the handler is built, from key 28 of the command.
        this.threshold = ((KeyedPropertyBase)(object)command).__n8139752b8cdeda437e5428d6(28);
    }

    /// <summary>
    /// Checks whether the resolution of the options reaches the threshold.
    /// </summary>
    /// <param name="element">Options to check</param>
    /// <returns>
    /// True if the threshold is reached, false otherwise.
    /// </returns>
    public override bool Matches(RenderOptions4 element)
    {
        // The threshold is inclusive: a resolution equal to it matches.
        return element.GetResolution().bncl() >= this.threshold;
    }
}
