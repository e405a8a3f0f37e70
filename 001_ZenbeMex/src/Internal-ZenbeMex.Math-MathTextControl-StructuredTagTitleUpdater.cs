/// <summary>
/// Title-kind structured tag handler that sets a new title and keeps the tag in step with it.
/// </summary>
internal sealed class StructuredTagTitleUpdater : StructuredDocumentTagBase
{
	internal StructuredTagTitleUpdater(ZenbeMex.Document document, string title)
		: base(document, title)
	{
	}

	protected override void UpdateTitle(string title)
	{
		ZenbeMex.Markup.StructuredDocumentTag tag = GetTag();
		// The tag follows the title only if the two matched before the change, so this test must
		// come before Title is overwritten.
		if (tag.Tag == tag.Title)
		{
			tag.Tag = title;
		}
		tag.Title = title;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override SdtType2 SdtKind()
	{
		return SdtType2.Title;
	}
}
