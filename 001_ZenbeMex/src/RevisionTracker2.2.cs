/*
 * Groups change records into chains keyed by the value each record refers to, then emits those
 * chains. Track wraps its arguments in a GroupInfo. The first record for a value registers that
 * value with the saver and opens a chain, and later records for it are appended. Flush passes
 * chains to WriteChain newest first, then empties both collections so the tracker can be reused.
 */
using System;
using System.Collections.Generic;

internal sealed partial class RevisionTracker2
{
	private readonly List<ChangeChain> chains;

	/// <summary>
	/// Same chains as the ordered list, looked up by value; StartChain fills both collections
	/// together and Flush clears both together.
	/// </summary>
	private readonly Dictionary<object, ChangeChain> chainsByValue;

	private readonly IDocumentSaver saver;

	internal RevisionTracker2(IDocumentSaver saver)
	{
		this.saver = saver;
		this.chains = new List<ChangeChain>();
		this.chainsByValue = new Dictionary<object, ChangeChain>();
	}

	internal void Track(object value, RevisionKind kind, bool flag, object tag)
	{
		GroupInfo group = new GroupInfo(value, kind, tag, this.saver);
		ChangeChain chain;
		if (this.chainsByValue.TryGetValue(group.GetValue(), out chain))
		{
			AppendToChain(chain, group, flag);
			return;
		}
		this.StartChain(group, flag);
	}

	internal void Flush()
	{
		for (int num = this.chains.Count - 1; num >= 0; num--)
		{
			this.WriteChain(this.chains[num]);
		}
		this.chains.Clear();
		this.chainsByValue.Clear();
	}

	private void StartChain(GroupInfo group, bool flag)
	{
		object obj = group.GetValue();
		this.saver.Register(obj);
		ChangeChain value;
		(value = new ChangeChain(obj)).Add(group, flag);
		this.chainsByValue.Add(obj, value);
		this.chains.Add(value);
	}

	private static void AppendToChain(ChangeChain chain, GroupInfo group, bool flag)
	{
		GroupInfo last = chain.GetLast();
		// Two consecutive records with the same key in one chain raise InvalidOperationException;
		// equal keys separated by a different key are accepted.
		if (last != null && object.Equals(group.GetKey(), last.GetKey()))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076721414));
		}
		chain.Add(group, flag);
	}

	private static void SortGroups(LinkedList<GroupInfo> groups)
	{
		List<LinkedListNode<GroupInfo>> nodes = new List<LinkedListNode<GroupInfo>>(groups.Count);
		for (LinkedListNode<GroupInfo> node = groups.First; node != null; node = node.Next)
		{
			nodes.Add(node);
		}
		nodes.Sort(new RevisionOrderComparer());
		// Clear detaches the nodes first, because a LinkedListNode still in a list cannot be
		// passed to AddLast.
		groups.Clear();
		foreach (LinkedListNode<GroupInfo> node in nodes)
		{
			groups.AddLast(node);
		}
	}

	/// <summary>
	/// True only if the right-side counts of start and the groups right after it add up to exactly
	/// count, with each group beginning where the previous run ended and compatible with start by
	/// left. Example: start at right 10 with count 2, next group at 12 with count 3, total 5; count
	/// 5 gives true, count 4 gives false.
	/// </summary>
	private static bool CoversCount(LinkedListNode<GroupInfo> start, int count)
	{
		GroupInfo value = start.Value;
		int num = value.GetRightCount();
		for (LinkedListNode<GroupInfo> node = start.Next; node != null && num < count; node = node.Next)
		{
			GroupInfo next = node.Value;
			if (next.GetStartRight() != value.GetStartRight() + num || !AreCompatible(value, next, true))
			{
				return false;
			}
			num += next.GetRightCount();
		}
		return num == count;
	}

	private static bool AreCompatible(GroupInfo first, GroupInfo second, bool byLeft)
	{
		if (first.GetParent() != second.GetParent())
		{
			return false;
		}
		// byLeft selects which start position must match. For FormatChange the left counts must
		// also agree when byLeft is set; for other kinds neither group may have multiple entries
		// on the opposite side.
		if (!(byLeft ? (first.GetStartLeft() == second.GetStartLeft()) : (first.GetStartRight() == second.GetStartRight())))
		{
			return false;
		}
		if (first.GetParent() == RevisionKind.FormatChange)
		{
			if (byLeft && first.GetLeftCount() != second.GetLeftCount())
			{
				return false;
			}
		}
		else if (second.HasMultiple(!byLeft) || first.HasMultiple(!byLeft))
		{
			return false;
		}
		if (!object.Equals(first.GetTag(), second.GetTag()))
		{
			return false;
		}
		return first.GetName().Trim() == second.GetName().Trim();
	}

	private sealed class RevisionOrderComparer : IComparer<LinkedListNode<GroupInfo>>
	{
		/// <summary>
		/// Orders by left start, then by right start.
		/// </summary>
		public int Compare(LinkedListNode<GroupInfo> x, LinkedListNode<GroupInfo> y)
		{
			if (x.Value.GetStartLeft() < y.Value.GetStartLeft())
			{
				return -1;
			}
			if (x.Value.GetStartLeft() > y.Value.GetStartLeft())
			{
				return 1;
			}
			return x.Value.GetStartRight() - y.Value.GetStartRight();
		}
	}
}
