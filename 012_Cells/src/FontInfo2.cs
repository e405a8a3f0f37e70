/// <summary>
/// Holds two strings, a visibility flag and a FontStyleKind value, each read and written through a
/// get/set pair with no checks, so nulls are stored as given.
/// </summary>
internal sealed class FontInfo2
{
	private string title;

	private string subtitle;

	private bool isVisible;

	private FontStyleKind linkedItem;

	internal string GetTitle()
	{
		return title;
	}

	internal void SetTitle(string value)
	{
		title = value;
	}

	internal string GetSubtitle()
	{
		return subtitle;
	}

	internal void SetSubtitle(string value)
	{
		subtitle = value;
	}

	internal bool GetIsVisible()
	{
		return isVisible;
	}

	internal void SetIsVisible(bool value)
	{
		isVisible = value;
	}

	internal FontStyleKind GetLinkedItem()
	{
		return linkedItem;
	}

	internal void SetLinkedItem(FontStyleKind value)
	{
		linkedItem = value;
	}
}
