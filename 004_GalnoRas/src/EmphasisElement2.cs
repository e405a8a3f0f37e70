/// <summary>
/// Models an "em" node: CreateWriter reports flow and phrasing content, its own category is
/// phrasing only, every AddChild call is ignored, and cloning copies its context items into a new
/// instance.
/// </summary>
internal sealed class EmphasisElement2 : ElementNode4
{
	public const string TagName = "em";

	public override string GetName2()
	{
		return TagName;
	}
    

    public override ContentCategories CreateWriter()
	{
		return ContentCategories.Flow | ContentCategories.Phrasing;
	}

	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Phrasing;
	}

    protected internal override void AddChild(IStringAttributes attributes)
	{
	}

    /// <summary>
    /// Clone html node data.
    /// </summary>
    /// <returns>Clone object.</returns>
    public override DocumentNode Clone()
    {
        var clone = new EmphasisElement2();
        NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), null);

        return clone;
    }
}
