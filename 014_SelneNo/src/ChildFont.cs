internal sealed class ChildFont : FontSpec2
{
    private readonly FontSpec2 parentFont;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildFont"/> class.
    /// </summary>
    /// <param name="parentImageOptions">The font properties.</param>
    /// <param name="previousOptions">The parent font properties.</param>
    public ChildFont(PropertyDictionary parentImageOptions, PropertyDictionary previousOptions)
        : base(parentImageOptions)
    {
        if (previousOptions != null)
        {
            this.parentFont = FontSpec2.Wrap(previousOptions);
        }
    }

    #endregion

    /// <summary>
    /// Gets the parent font.
    /// </summary>
    public FontSpec2 ParentFont
    {
        get
        {
            return this.parentFont;
        }
    }
}
