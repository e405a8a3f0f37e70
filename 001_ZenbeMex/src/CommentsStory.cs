/// <summary>
/// Story block of kind Comments that never reports itself empty. Its first and last nodes are the
/// first child of cdpr() and the last child of cdps(), and Resolve hands the section state to aqxe.
/// </summary>
internal sealed class CommentsStory : BlockParent {
	[System.Runtime.CompilerServices.SpecialName]
	internal override LayoutEntity2 FirstNode()
	{
		return cdpr().GetFirstChild();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override LayoutEntity2 LastNode()
	{
		return cdps().GetLastChild();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ZenbeMex.StoryType StoryKind()
	{
		return ZenbeMex.StoryType.Comments;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsEmpty2()
	{
		return false;
	}

	internal override ParagraphBox Resolve(ParagraphSectionState state)
	{
		return aqxe(state);
	}

	internal CommentsStory(Document4 document) : base(document)
	{
	}
}
