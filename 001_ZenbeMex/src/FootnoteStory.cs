/// <summary>
/// A footnote story.
/// </summary>
internal sealed class FootnoteStory : StoryRoot
{
	internal FootnoteStory(Document4 d) : base(d)
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override ZenbeMex.StoryType GetStoryType()
	{
		return ZenbeMex.StoryType.Footnotes;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool ShouldSkipStory()
	{
		return false;
	}
	internal override void AssignRoot(IPropertyHolder d, LayoutLine e)
	{
		// The cast through object compiles for any LayoutLine but throws at run time unless e is
		// an Attribute2 or null.
		d.SetFootnote((Attribute2)(object)e);
	}

	internal override LayoutLine ResolveRoot(IPropertyHolder d, bool e)
	{
		// Only when d.Header() is null and e is true does it set a new Attribute2 and link erhe's
		// two entries through yfb. The result is d.Header() read again at the end.
		if (!(null != d.Header()) && e)
		{
			d.SetFootnote(new Attribute2());
			LayoutLine[] x = erhe(d, false);
			yfb((LayoutEntity2)x[0], (LayoutEntity2)x[1], (LayoutEntity2)d.Header(), false);
		}
		return d.Header();
	}
}
