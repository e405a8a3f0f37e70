internal sealed partial class TextEmphasisPositions : StyleValueBase
{
    private readonly Aspose.Css.Model.Type.TextEmphasisPosition firstPosition;

    private readonly Aspose.Css.Model.Type.TextEmphasisPosition secondPosition;

    /// <summary>
    /// Creates a new instance from the specified value.
    /// </summary>
    /// <returns>Returns a new instance.</returns>
    internal static TextEmphasisPositions Create(ValueCodeBase value)
    {
        return new TextEmphasisPositions(value);
    }

    /// <summary>
    /// Gets the first position.
    /// </summary>
    public Aspose.Css.Model.Type.TextEmphasisPosition FirstPosition()
    {
        return this.firstPosition;
    }

    /// <summary>
    /// Gets the second position.
    /// </summary>
    public Aspose.Css.Model.Type.TextEmphasisPosition SecondPosition()
    {
        return this.secondPosition;
    }
}
