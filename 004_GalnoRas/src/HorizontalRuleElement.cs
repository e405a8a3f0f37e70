/*
 * Element node for the "hr" tag that reports the Flow content category and has no inner content to
 * render.
 */
using System.Runtime.CompilerServices;

internal sealed class HorizontalRuleElement : HtmlElementBase
{
	[SpecialName]
	public override string GetElementTag()
	{
		return TagName;
	}

	[SpecialName]
	public override ContentCategories GetContentCategory()
	{
		return ContentCategories.Flow;
	}

	protected internal override void RenderContent(IStringAttributes attributes)
	{
	}

	public override DocumentNode CloneNode()
	{
		HorizontalRuleElement clone = new HorizontalRuleElement();
		// The clone gets a copy of this node's named items from its own context, so later changes
		// to either node do not touch the other's items.
		NamedItemCollection2.CopyItems(this.GetContext(), clone.GetContext(), null);
		return clone;
	}

	public const string TagName = "hr";
}
