/*
 * Lazily works out and caches, for each note story type, the section state that applies to a
 * story, by walking backwards through the owner's tree. Each of the three slots starts as the
 * NotResolved sentinel. GetStory resolves a slot on first access and stores the result, even null,
 * so it is not resolved again. SetStory overwrites a slot directly.
 */
using System;
using ZenbeMex;

/// <summary>
/// Caches the section state resolved for each note story type.
/// </summary>
internal sealed class LinkedStoryCache
{
	/// <summary>
	/// Sentinel that is only ever compared by reference, so a cached null is kept apart from a slot
	/// never resolved.
	/// </summary>
	private static readonly ParagraphSectionState NotResolved = new ParagraphSectionState(21514, null);

	internal LinkedStoryCache(LayoutEntity entity)
	{
		owner = entity;

		// With no owner, every slot becomes null, so GetStory returns null and never calls
		// Resolve, which needs the owner.
		if (owner == null)
		{
			for (int i = 0; i < states.Length; ++i)
				states[i] = null;
		}
	}

	internal ParagraphSectionState GetStory(StoryType type, IndexedValue story)
	{
		int index = GetIndex(type);

		ParagraphSectionState state = states[index];
		if (ReferenceEquals(state, NotResolved))
		{
			state = Resolve(type, story);
			states[index] = state;
		}

		return state;
	}

	internal void SetStory(StoryType type, ParagraphSectionState state)
	{
		int index = GetIndex(type);
		states[index] = state;
	}

	private ParagraphSectionState Resolve(StoryType type, IndexedValue story)
	{
		LayoutEntity start = story;

		// When story.aqxa() is null, an empty story tree gives null, an owner of the same type
		// gives the owner's alt parent, and otherwise the search starts at the owner.
		if (story.aqxa() == null)
		{
			BlockParent parent = owner.aqwz().elbk(type, false);
			//If story is empty, return null.
			if (parent == null || parent.aqxg().IsTreeEmpty())
				return null;

			if (owner.GetStoryType() == type)
				return (ParagraphSectionState)owner.GetAltParent();

			start = owner;
		}

		TreeEnumerator enumerator = owner.aqwz().elbl().aqxg().Clone();
		enumerator.SetCurrent((IVersionable)start);
		// The first earlier entity of the requested type gives the result. A comment story whose
		// FirstInStory is this story is skipped so that the story does not resolve to itself.
		while (enumerator.MovePrevious())
		{
			LayoutEntity entity = (LayoutEntity)enumerator.Current();

			if (entity.GetStoryType() == type)
			{
				CommentStory comment = entity as CommentStory;
				if (comment == null)
				{
					entity = entity.GetAltParent();
				}
				else
				{
					if (ReferenceEquals(comment.FirstInStory(), story))
					{
						continue;
					}

					entity = comment.FirstInStory().GetAltParent();
				}

				return (ParagraphSectionState)entity;
			}
		}

		return null;
	}

	private static int GetIndex(StoryType type)
	{
		if (!StoryTypeHelper.IsNoteStory(type))
			throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076982840));

		// Note types map to slots by subtracting 2, and with three slots the values 2, 3 and 4 map
		// to 0, 1 and 2.
		return (int)type - 2;
	}

	private readonly LayoutEntity owner;
	private readonly ParagraphSectionState[] states = new ParagraphSectionState[] 
	{ 
	  NotResolved,
	  NotResolved,
	  NotResolved
	};
}
