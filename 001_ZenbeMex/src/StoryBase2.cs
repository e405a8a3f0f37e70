/*
 * Base for a story node in the document tree. It keeps its own previous and next links, typed as
 * FillOptions, and defers Visit and GetStoryType to its parent container. CreateForStory maps each
 * listed story type to a concrete class and throws for any other. GetOrCreateCache builds the run
 * collection on first use and registers the story with its owner. ReleaseCache unhooks and drops
 * the collection, so the next call builds a fresh one.
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class StoryBase2 : DoublyLinkedNode
{
	private FillOptions previousNode;

	private FillOptions nextNode;

	private IRunCollection runs;

	[SpecialName]
	internal override NodeKind4 GetNodeType()
	{
		return NodeKind4.Story;
	}

	internal override FillOptions Visit(DocumentNode2 d)
	{
		return GetParentNode().Visit(d);
	}

	[SpecialName]
	internal override DocumentNode2 GetPreviousNode()
	{
		return previousNode;
	}

	[SpecialName]
	internal override void SetPreviousNode(DocumentNode2 d)
	{
		// A node that is not a FillOptions throws InvalidCastException; null clears the link.
		previousNode = (FillOptions)(object)d;
	}

	[SpecialName]
	internal override DocumentNode2 GetNextNode()
	{
		return nextNode;
	}

	[SpecialName]
	internal override void SetNextNode(DocumentNode2 d)
	{
		nextNode = (FillOptions)(object)d;
	}

	internal ZenbeMex.StoryType GetStoryType()
	{
		return GetContainer().GetStoryType();
	}

	internal StoryBase2 GetPreviousStory()
	{
		return (StoryBase2)(object)GetPreviousSibling();
	}

	internal StoryBase2 GetNextStory()
	{
		return (StoryBase2)(object)GetNextSibling();
	}

	internal StoryBase GetContainer()
	{
		return (StoryBase)(object)GetParentNode();
	}

	internal static StoryBase2 CreateForStory(ZenbeMex.StoryType d)
	{
		switch (d)
		{
		case ZenbeMex.StoryType.MainText:
			return new MainTextStory();
		case ZenbeMex.StoryType.Footnotes:
			return new FootnotesStory();
		case ZenbeMex.StoryType.Endnotes:
			return new CopyableNode();
		case ZenbeMex.StoryType.Comments:
			return new CommentsStory();
		case ZenbeMex.StoryType.Textbox:
			return new TextboxStory();
		case ZenbeMex.StoryType.PrimaryHeader:
		case ZenbeMex.StoryType.EvenPagesHeader:
		case ZenbeMex.StoryType.PrimaryFooter:
		case ZenbeMex.StoryType.EvenPagesFooter:
		case ZenbeMex.StoryType.FirstPageHeader:
		case ZenbeMex.StoryType.FirstPageFooter:
			return new HeaderFooterStory();
		case ZenbeMex.StoryType.FootnoteSeparator:
		case ZenbeMex.StoryType.FootnoteContinuationSeparator:
		case ZenbeMex.StoryType.FootnoteContinuationNotice:
		case ZenbeMex.StoryType.EndnoteSeparator:
		case ZenbeMex.StoryType.EndnoteContinuationSeparator:
		case ZenbeMex.StoryType.EndnoteContinuationNotice:
			return new SeparatorStory();
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1246950652));
		}
	}

	protected IRunCollection GetOrCreateCache()
	{
		if (runs == null)
		{
			// The owner comes from the tail node's document, not from GetOwner; a tail or document
			// of another type throws InvalidCastException.
			StoryOwner owner = (StoryOwner)((FillData)GetTail()).GetDocument();
			runs = owner.CreateRunCollection();
			owner.SetStory(this);
		}
		return runs;
	}

	public StoryOwner GetOwner()
	{
		// Returns null when the bounds object is not a StoryOwner.
		return GetBounds() as StoryOwner;
	}

	protected void ReleaseCache()
	{
		if (runs != null)
		{
			// Clears the collection's link to this story before dropping the collection.
			runs.SetStory((StoryBase2)null);
		}
		runs = null;
	}
}
