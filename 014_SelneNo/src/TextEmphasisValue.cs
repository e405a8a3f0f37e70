internal sealed partial class TextEmphasisValue : StyleValueBase {
    private readonly Aspose.Css.Model.Type.TextEmphasisStyle emphasisStyle;

    private readonly string emphasisMark;

    /// <summary>
    /// Returns a new instance on each call; nothing is cached.
    /// </summary>
    internal static TextEmphasisValue Create(ValueCodeBase value)
    {
        return new TextEmphasisValue(value);
    }

    public string GetEmphasisMark()
    {
        return emphasisMark;
    }

    public Aspose.Css.Model.Type.TextEmphasisStyle GetEmphasisStyle()
    {
        return emphasisStyle;
    }

    /// <summary>
    /// True for any non-null mark, so an empty string still counts as a mark.
    /// </summary>
    public bool HasEmphasisMark()
    {
        return emphasisMark != null;
    }
}
