/*
 * Groups incoming elements into a stack of roots, each keyed by an owner value. Add puts each
 * element on one of four paths: it joins the top root, joins a deeper root after the roots above
 * it are closed, starts a new root above a root held by one of its ancestors, or closes every root
 * and starts afresh. Ancestors are found by walking serializer.Convert upward. Each popped root is
 * passed to CloseRoot, so FlushAll has to be called once input ends, or the last roots are never
 * closed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Helper class - a merge information builder
/// </summary>
internal sealed partial class MergeTracker2
{
	/// <summary>
	/// Merge roots (expressed as stack)
	/// </summary>
	private readonly Stack<LinkedItemHolder> mergeRoots;

	/// <summary>
	/// <see cref="ISerializer"/> instance used to resolve the owners of the elements
	/// </summary>
	private readonly ISerializer serializer;

	/// <summary>
	/// Initializes a new instance of the <see cref="MergeTracker2"/> class
	/// </summary>
	/// <param name="serializer"><see cref="ISerializer"/> instance used to resolve the owners of the elements</param>
	internal MergeTracker2(ISerializer serializer)
	{
		this.serializer = serializer;
		this.mergeRoots = new Stack<LinkedItemHolder>();
	}

	/// <summary>
	/// Register a new element
	/// </summary>
	internal void Add(object item, ConditionExpression condition, object context)
	{
		MemberValueTracker element = new MemberValueTracker(item, condition, context, this.serializer);
		// The element's value is what gets compared with each root's owner.
		object parent = element.GetValue();

		if (this.mergeRoots.Count == 0)
		{
			this.AddRoot(element);
			return;
		}

		LinkedItemHolder top = this.mergeRoots.Peek();
		// The == operator on object compares references, here and in FindRoot.
		if (top.GetOwner() == parent)
		{
			AddElement(top, element);
			return;
		}

		// Roots above the matching one are popped and closed first, so the match becomes the top
		// again.
		LinkedItemHolder owningRoot = this.FindRoot(parent);
		if (owningRoot != null)
		{
			this.UnwindTo(owningRoot);
			AddElement(owningRoot, element);
			return;
		}

		// The parent matches no root, but one of its ancestors does: roots above that ancestor's
		// root are closed and the element starts a nested root on top of it.
		LinkedItemHolder ancestorRoot = this.FindAncestorRoot(parent);
		if (ancestorRoot != null)
		{
			this.UnwindTo(ancestorRoot);
			this.AddRoot(element);
			return;
		}

		// Nothing on the stack is related, so every open root is closed before the new one is
		// pushed.
		this.FlushAll();
		this.AddRoot(element);
	}

	/// <summary>
	/// Processes all remaining roots
	/// </summary>
	internal void FlushAll()
	{
		this.UnwindTo(null);
	}

	private void AddRoot(MemberValueTracker element)
	{
		object rootID = element.GetValue();
		this.serializer.Unregister(rootID);
		LinkedItemHolder root = new LinkedItemHolder(rootID);
		root.GetNodes().AddLast(element);
		this.mergeRoots.Push(root);
	}

	private void UnwindTo(LinkedItemHolder target)
	{
		// A null target pops and closes everything; otherwise popping stops with the target left
		// on top and not closed.
		while (this.mergeRoots.Count > 0 && (target == null || this.mergeRoots.Peek() != target))
		{
			CloseRoot(this.mergeRoots.Pop());
		}
	}

	private LinkedItemHolder FindRoot(object owner)
	{
		// Stack enumeration runs from top to bottom, so when owners repeat, the most recently
		// pushed root wins.
		foreach (LinkedItemHolder root in this.mergeRoots)
		{
			if (root.GetOwner() == owner)
			{
				return root;
			}
		}

		return null;
	}

	private LinkedItemHolder FindAncestorRoot(object owner)
	{
		// The walk starts at the owner's converted parent, not at the owner itself, and ends when
		// Convert returns null.
		for (object parent = this.serializer.Convert(owner); parent != null; parent = this.serializer.Convert(parent))
		{
			LinkedItemHolder root = this.FindRoot(parent);
			if (root != null)
			{
				return root;
			}
		}

		return null;
	}

	// a bit adjusted addition - don't add the same element twice
	private static void AddElement(LinkedItemHolder owningRoot, MemberValueTracker element)
	{
		// Only the latest node is compared, by object.Equals on the instances, so the same
		// instance added twice in a row throws, while non-adjacent repeats are accepted.
		MemberValueTracker last = owningRoot.GetLastNode();
		if (last != null)
		{
			if (object.Equals(element.GetInstance(), last.GetInstance()))
			{
				throw new InvalidOperationException("Using of several merging operations in the same cell is forbidden.");
			}
		}

		owningRoot.GetNodes().AddLast(element);
	}

	/// <summary>
	/// Returns true only if the element and the nodes after it chain without gaps and their
	/// RightCount values sum exactly to elementsTotalCount; with LastCount 3 and RightCount 2, then
	/// a next node with LastCount 5 and RightCount 1, a target of 3 gives true.
	/// </summary>
	private static bool MergeUnknown(LinkedListNode<MemberValueTracker> element, int elementsTotalCount)
	{
		MemberValueTracker e = element.Value;
		int totalCount = e.GetRightCount();

		// The loop stops once the running total reaches the target; a list that ends early or a
		// total that overshoots leaves the final check false.
		for (LinkedListNode<MemberValueTracker> node = element.Next; (node != null) && (totalCount < elementsTotalCount); node = node.Next)
		{
			MemberValueTracker e2 = node.Value;
			if ((e2.GetLastCount() != (e.GetLastCount() + totalCount)) || !EqualTypeElements(e, e2, true))
			{
				return false;
			}

			totalCount += e2.GetRightCount();
		}

		return totalCount == elementsTotalCount;
	}

	private static bool EqualTypeElements(MemberValueTracker element1, MemberValueTracker element2, bool vertical)
	{
		if (element1.GetContext() != element2.GetContext())
		{
			return false;
		}

		// Vertical comparison requires equal FirstCount, horizontal requires equal LastCount.
		bool IsPositionEquals = vertical ? (element1.GetFirstCount() == element2.GetFirstCount()) : (element1.GetLastCount() == element2.GetLastCount());
		if (!IsPositionEquals)
			return false;

		// TableCell elements need equal LeftCount only when vertical; for other contexts neither
		// element may be IsMultiple in the opposite direction.
		IsPositionEquals = (element1.GetContext() == ConditionExpression.TableCell)
			? (!vertical || element1.GetLeftCount() == element2.GetLeftCount())
			: !element2.IsMultiple(!vertical) && !element1.IsMultiple(!vertical);

		if (!IsPositionEquals || !object.Equals(element1.GetOwner(), element2.GetOwner()))
		{
			return false;
		}

		// Names are compared after trimming surrounding whitespace, with case-sensitive ordinal
		// equality.
		return element1.GetDisplayName().Trim() == element2.GetDisplayName().Trim();
	}
}
