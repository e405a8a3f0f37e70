/*
 * Answers structural queries over one section's nodes and entries by linear search. It finds nodes
 * by key and entries by owner, key or target, computes depth by walking parent links up to the
 * root, and steps between nodes through transition entries. Owner-based lookups skip entries whose
 * cfhj() is not zero.
 */
using System;
using System.Collections.Generic;
internal sealed class NodeNavigator
{
	private readonly SectionNode section;

	public NodeNavigator(SectionNode section)
	{
		this.section = section;
	}

	public ColumnItem GetRootNode()
	{
		// Returns the first Root node in section order; a section without one throws.
		foreach (ColumnItem item in section.bfjp())
		{
			if (item.bjjt() == FlagSet02.Root)
			{
				return item;
			}
		}
		throw new System.InvalidOperationException(StringTable2.Lookup(-2076767414));
	}

	public IList<NodeEntry> GetSortedItems(Identifier owner)
	{
		List<NodeEntry> result = new List<NodeEntry>();
		foreach (NodeEntry entry in section.bfjq())
		{
			if (entry.cfhm().Equals(owner) && entry.cfhj() == 0)
			{
				result.Add(entry);
			}
		}
		// Only zero-cfhj() entries owned by owner are kept, ordered by the kwy comparer.
		// GetFollowingEntry depends on this order.
		result.Sort(new kwy());
		return result;
	}

	public NodeEntry FindByOwner(Identifier key)
	{
		foreach (NodeEntry entry in section.bfjq())
		{
			// Matches on cfhk(), not cfhm(), skips entries with a nonzero cfhj(), and returns the
			// first match or null.
			if (entry.cfhk().Equals(key) && entry.cfhj() == 0)
			{
				return entry;
			}
		}
		return null;
	}

	public ColumnItem FindNodeByKey(Identifier key)
	{
		foreach (ColumnItem item in section.bfjp())
		{
			if (item.bjjs().Equals(key))
			{
				return item;
			}
		}
		return null;
	}

	public NodeEntry FindItemByTarget(Identifier target)
	{
		foreach (NodeEntry entry in section.bfjq())
		{
			if (entry.cfhi().Equals(target))
			{
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// Depth is found by recursion. A Child uses the entry found by its own key, a transition uses
	/// the entry its target points at, and the parent is the node keyed by that entry's cfhm(). A
	/// Child directly under the root gets 0 + 1 = 1.
	/// </summary>
	public int GetDepth(ColumnItem item)
	{
		if (item.bjjt() == FlagSet02.Root)
		{
			return 0;
		}
		FlagSet02 kind = item.bjjt();
		NodeEntry entry;
		switch (kind)
		{
		case FlagSet02.Child:
			entry = FindByOwner(item.bjjs());
			break;
		case FlagSet02.ParentTransition:
		case FlagSet02.SiblingTransition:
			entry = FindItemByTarget(item.bjju());
			break;
		default:
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076767389));
		}
		ColumnItem parent = FindNodeByKey(entry.cfhm());
		return GetDepth(parent) + 1;
	}

	public ColumnItem FindNamedNode(Identifier key, string name)
	{
		foreach (ColumnItem item in section.bfjp())
		{
			// Requires a Presentation node whose bjjx() link carries the given key and exactly the
			// given name, so a null name matches only a null basn().
			if (item.bjjt() == FlagSet02.Presentation && item.bjjx() != null && key.Equals(item.bjjx().cqqz().basm()) && !(name != item.bjjx().cqqz().basn()))
			{
				return item;
			}
		}
		return null;
	}

	public ColumnItem GetParentNode(ColumnItem item)
	{
		if (item.bjjx() == null)
		{
			return null;
		}
		return FindNodeByKey(item.bjjx().cqqz().basm());
	}

	public static bool IsCompatible(FlagSet06 filter, FlagSet02 kind)
	{
		// Normal, NonNormal and NonAssistant all accept only Child nodes, and Assistant accepts
		// nothing.
		switch (filter)
		{
		case FlagSet06.All:
			return true;
		case FlagSet06.Document:
			return kind == FlagSet02.Document;
		case FlagSet06.Root:
			return kind == FlagSet02.Root;
		case FlagSet06.Normal:
			return kind == FlagSet02.Child;
		case FlagSet06.NonNormal:
			return kind == FlagSet02.Child;
		case FlagSet06.Assistant:
			return false;
		case FlagSet06.NonAssistant:
			return kind == FlagSet02.Child;
		case FlagSet06.ParentTransition:
			return kind == FlagSet02.ParentTransition;
		case FlagSet06.Presentation:
			return kind == FlagSet02.Presentation;
		case FlagSet06.SiblingTransition:
			return kind == FlagSet02.SiblingTransition;
		default:
			return false;
		}
	}

	public ColumnItem GetNext(ColumnItem item)
	{
		// A ParentTransition leads to its entry's cfhm() node and a SiblingTransition to its
		// entry's cfhk() node; any other kind throws.
		FlagSet02 kind = item.bjjt();
		if (kind != FlagSet02.ParentTransition)
		{
			if (kind == FlagSet02.SiblingTransition)
			{
				return GetSiblingTarget(item);
			}
		}
		else
		{
			return GetTransitionSource(item);
		}
		throw new System.InvalidOperationException(StringTable2.Lookup(-2076767346));
	}

	public ColumnItem GetPrevious(ColumnItem item)
	{
		// A ParentTransition leads to the entry's cfhk() node, and a SiblingTransition to the node
		// of the next sibling entry in sorted order.
		FlagSet02 kind = item.bjjt();
		if (kind != FlagSet02.ParentTransition)
		{
			if (kind == FlagSet02.SiblingTransition)
			{
				return GetFollowingSiblingTarget(item);
			}
		}
		else
		{
			return GetTransitionTarget(item);
		}
		throw new System.InvalidOperationException(StringTable2.Lookup(-2076767346));
	}

	private ColumnItem GetTransitionSource(ColumnItem item)
	{
		NodeEntry entry = FindItemByTarget(item.bjju());
		return FindNodeByKey(entry.cfhm());
	}

	private ColumnItem GetTransitionTarget(ColumnItem item)
	{
		NodeEntry entry = FindItemByTarget(item.bjju());
		return FindNodeByKey(entry.cfhk());
	}

	private ColumnItem GetSiblingTarget(ColumnItem item)
	{
		NodeEntry entry = FindItemByTarget(item.bjju());
		return FindNodeByKey(entry.cfhk());
	}

	private ColumnItem GetFollowingSiblingTarget(ColumnItem item)
	{
		NodeEntry entry = FindItemByTarget(item.bjju());
		NodeEntry following = GetFollowingEntry(entry);
		return FindNodeByKey(following.cfhk());
	}

	private NodeEntry GetFollowingEntry(NodeEntry entry)
	{
		IList<NodeEntry> siblings = GetSortedItems(entry.cfhm());
		int index = siblings.IndexOf(entry);
		// The search wraps around: with sorted siblings [A, B, C], the entry after C is A, and a
		// lone sibling returns itself.
		if (index == siblings.Count - 1)
		{
			return siblings[0];
		}
		return siblings[index + 1];
	}
}
