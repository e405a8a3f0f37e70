internal sealed class MiterJoinStyle
	: ItemResolverBase
{
    #region Overrides of PenContext

    /// <summary>
    /// Gets the width of the pen.
    /// </summary>
    internal override double GetWeight()
    {
        return 3.0d;
    }

    /// <summary>
    /// Gets the line join.
    /// </summary>
    internal override LineJoinStyle GetTypeTag()
    {
        return LineJoinStyle.Miter;
    }

    #endregion
}
