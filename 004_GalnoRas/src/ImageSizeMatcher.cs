/// <summary>
/// Returns true when an anchor has an href and exactly one child. That child must be an image whose
/// style accessor gives a non-null result, and a matching rule must declare width and height, both
/// passing IsEqual with key CssLength2.aasd. Anything else gives false.
/// </summary>
internal static class ImageSizeMatcher
{
	private static bool IsSizedImageLink(AnchorElement anchor, NamedItemCollection rules)
	{
		if (anchor.GetHref() == null || anchor.ElementChildCount() != 1)
		{
			return false;
		}
		ImageElement2 image = anchor.FirstElementChild() as ImageElement2;
		if (image == null)
		{
			return false;
		}
		if (image.GetAttributes().GetStyleAccessor().awei(false) == null)
		{
			return false;
		}
		foreach (SelectorRule rule in SelectorMatcher2.SelectMatching(image, rules))
		{
			IVersionedItem width = rule.GetDeclarationBlock().cdaq("width");
			IVersionedItem height = rule.GetDeclarationBlock().cdaq("height");
			if (width != null && height != null && ((org)width).IsEqual() && ((CssLength4)height).IsEqual() && ((org)width).Key() == CssLength2.aasd && ((CssLength4)height).Key() == CssLength2.aasd)
			{
				return true;
			}
		}
		return false;
	}
}
