/// <summary>
/// <strong>
/// </summary>
internal sealed class StrongElement2 : ElementNode4
{
    #region --- Constants ---
    public const string TagName = "strong";
    #endregion

    #region --- Tag implementation ---
    public override string GetName2()
    {
	    return TagName;
    }

    public override ContentCategories CreateWriter()
    {
	    return (ContentCategories.Flow | ContentCategories.Phrasing);
    }

    /// <summary>
    /// This is narrower than CreateWriter's result: Phrasing only, without Flow.
    /// </summary>
    protected internal override ContentCategories GetContentCategory()
    {
	    return ContentCategories.Phrasing;
    }

    /// <summary>
    /// This override is empty, so children passed here are not stored by this class.
    /// </summary>
    protected internal override void AddChild(IStringAttributes child)
    {
    }

    /// <summary>
    /// Builds a new element and copies into its context whatever NamedItemCollection2.CopyItems
    /// moves from this one; no children are copied here.
    /// </summary>
    public override DocumentNode Clone()
    {
	    var clone = new StrongElement2();

	    NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), null);

	    return clone;
    }
    #endregion
}
