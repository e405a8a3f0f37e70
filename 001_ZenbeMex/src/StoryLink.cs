/*
 * Describes where a layout node sits in a chain of stories. Each link holds a story kind, the node
 * that owns that story and a parent link. CreateFor climbs through owning stories until it reaches
 * a MainText story, which ends the chain with a null parent. Each link created by CreateFor also
 * stores the node that a cursor finds after the given node, or null.
 */
using ZenbeMex;

internal sealed class StoryLink
{
	private LayoutNode11 linkedStory;

	public readonly StoryType StoryKind;

	public readonly LayoutNode11 Story;

	public readonly StoryLink Parent;

	private StoryLink(StoryType storyKind, LayoutNode11 story, StoryLink parent)
	{
		StoryKind = storyKind;
		Story = story;
		Parent = parent;
	}

	public static StoryLink CreateRoot(StoryType storyKind)
	{
		return new StoryLink(storyKind, null, null);
	}

	public static StoryLink CreateFor(LayoutNode11 node)
	{
		StoryType storyKind = node.azwk().GetStoryType();
		LayoutNode11 story;
		// The owning story depends on the kind: none for MainText, the list owner's Target for
		// comments, the list owner for footnotes and endnotes, and the block range for text boxes.
		// Every other kind is treated as header/footer and resolved through its section block.
		switch (storyKind)
		{
		case StoryType.MainText:
			story = null;
			break;
		case StoryType.Comments:
			story = ((SequenceTrackEditor)ElementEnumerator.ResolveListOwner(node)).Target;
			break;
		case StoryType.Footnotes:
		case StoryType.Endnotes:
			story = ((ListNode)ElementEnumerator.ResolveListOwner(node)).abub();
			break;
		case StoryType.Textbox:
			story = ((BlockRange)node.azwk()).bbsz();
			break;
		default:
			story = ((ParagraphContext)((HeaderFooterStory)node.azwk()).GetSectionBlock().ebrj().GetSecondaryProperties()).bdcb();
			break;
		}
		// The cursor is positioned at the node. When bqad reports success, the node from bpzz
		// becomes the linked story.
		NodeCursor2 cursor = node.azwk().cxiv().bqan();
		cursor.bpzy((IVersionedValue)(object)node);
		// The recursion repeats this lookup for the owning story, so a footnote inside a text box
		// yields a chain of three links.
		StoryLink link = new StoryLink(storyKind, story, (storyKind == StoryType.MainText) ? null : CreateFor(story));
		link.SetLinkedStory(cursor.bqad() ? ((LayoutNode11)cursor.bpzz()) : null);
		return link;
	}

	public StoryLink Append(StoryType storyKind, LayoutNode11 story)
	{
		// Unlike CreateFor, no linked story is set on the new link.
		return new StoryLink(storyKind, story, this);
	}

	public LayoutNode11 GetLinkedStory()
	{
		return linkedStory;
	}

	public void SetLinkedStory(LayoutNode11 story)
	{
		linkedStory = story;
	}

	public bool IsRoot()
	{
		return Parent == null;
	}

	public bool IsMainTextRoot()
	{
		// True only for a MainText link with no parent, such as one from
		// CreateRoot(StoryType.MainText) or the end of a CreateFor chain.
		return (StoryKind == StoryType.MainText && Parent == null) ? true : false;
	}
}
