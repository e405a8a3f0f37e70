/*
 * Follows field nesting while nodes are fed to Track one at a time in document order. fieldStack
 * holds Separator field characters and state holds the relation of the top one. int.MinValue
 * forces re-initialization, either from the nodes faqm yields or by replaying Track up to the
 * node. IsBefore and IsAfter need Track to have run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed partial class FieldStateTracker
{

	private LayoutNode11 lastNode;

	private List<LayoutNode11> fieldStack;

	private bool useAncestors;

	private int state = int.MinValue;

	internal FieldStateTracker(bool useAncestors = false)
	{
		this.useAncestors = useAncestors;
	}

	internal void Track(LayoutNode11 node)
	{
		if (GetState() != int.MinValue)
		{
			bool flag = lastNode is FieldCharElement;
			bool flag2 = node is FieldCharElement;
			// Pushing waits one step: a Separator is stacked when the node after it arrives.
			if (flag && lastNode.akap() == CommentMarkerKind.Separator)
			{
				PushField();
			}
			if (flag2 && node.akap() == CommentMarkerKind.End)
			{
				PopField();
				// An End that does not directly follow the field character its altj returns resets
				// state, so Initialize recomputes it below.
				if (!flag || (object)node.altj() != lastNode)
				{
					state = int.MinValue;
				}
			}
			else if (flag2 && node.akap() == CommentMarkerKind.Start)
			{
				state = 1;
			}
			else if (flag && lastNode.akap() == CommentMarkerKind.Start)
			{
				state = 2;
			}
			else if (flag && lastNode.akap() == CommentMarkerKind.Separator)
			{
				state = 1;
			}
		}
		if (GetState() == int.MinValue)
		{
			Initialize(node);
		}
		lastNode = node;
	}

	internal bool IsBefore()
	{
		return CheckStack(lastNode, fieldStack.Count, isFirst: false);
	}

	internal bool IsAfter()
	{
		return CheckStack(lastNode, fieldStack.Count, isFirst: true);
	}

	internal static bool ShouldSkip()
	{
		return false;
	}

	private int GetState()
	{
		return state;
	}

	/// <summary>
	/// Returns 0 for no field, 2 when bvkc is set and NodeTreeEditor.IsInOrder(related, node)
	/// holds, and 1 otherwise.
	/// </summary>
	private static int GetRelation(FieldCharElement field, LayoutNode11 node)
	{
		if (field == null)
		{
			return 0;
		}
		FieldCharElement related = field.bvkc();
		if (related == null)
		{
			return 1;
		}
		if (!NodeTreeEditor.IsInOrder(related, node))
		{
			return 1;
		}
		return 2;
	}

	private void Initialize(LayoutNode11 node)
	{
		if (useAncestors)
		{
			InitializeFromAncestors(node);
		}
		else
		{
			InitializeByScanning(node);
		}
	}

	private void InitializeFromAncestors(LayoutNode11 node)
	{
		if (fieldStack == null)
		{
			fieldStack = new List<LayoutNode11>();
			LayoutNode11 current = node;
			while (current != null)
			{
				current = current.faqm(true, Array.Empty<FieldType>());
				if (current != null)
				{
					fieldStack.Add(current);
				}
			}
			// The first node found, nearest to node, becomes the top of the stack.
			fieldStack.Reverse();
		}
		state = GetRelation(GetTopField(), node);
	}

	private void InitializeByScanning(LayoutNode11 node)
	{
		if (fieldStack == null)
		{
			fieldStack = new List<LayoutNode11>();
			state = 0;
			lastNode = null;
			// On the first call only, the node sequence is replayed through Track up to and
			// including node, starting at state 0. A reset during the replay finds fieldStack set
			// and only recomputes state.
			NodeCursor2 cursor = node.azwk().cxiv().bqan();
			cursor.bpzy();
			while (cursor.bqac())
			{
				Track((LayoutNode11)cursor.bpzz());
				if ((object)cursor.bpzz() == node)
				{
					break;
				}
			}
			return;
		}
		state = GetRelation(GetTopField(), node);
	}

	private FieldCharElement GetTopField()
	{
		if (0 < fieldStack.Count)
		{
			return (FieldCharElement)fieldStack[fieldStack.Count - 1];
		}
		return null;
	}

	private void PopField()
	{
		fieldStack.RemoveAt(fieldStack.Count - 1);
	}

	private void PushField()
	{
		fieldStack.Add(lastNode);
	}

	/// <summary>
	/// The scan starts at the innermost entry, and each field becomes the node compared with the
	/// next outer one. Only the innermost entry sees isFirst.
	/// </summary>
	private bool CheckStack(LayoutNode11 node, int count, bool isFirst)
	{
		for (int num = count - 1; num >= 0; num--)
		{
			FieldCharElement field = (FieldCharElement)fieldStack[num];
			if (CheckField(field, GetRelation(field, node), isFirst))
			{
				return true;
			}
			isFirst = false;
			node = field;
		}
		return false;
	}

	/// <summary>
	/// ShouldSkip always returns false. Relation 1 therefore passes except for the innermost entry
	/// with isFirst set. Relation 2 passes when bvjy is true or the update kind is None.
	/// </summary>
	private static bool CheckField(FieldCharElement field, int relation, bool isFirst)
	{
		switch (relation)
		{
		default:
			return false;
		case 1:
			if (!isFirst)
			{
				return !ShouldSkip();
			}
			return false;
		case 2:
			if (!ShouldSkip() && !field.bvjy())
			{
				return FieldRules.GetFieldUpdateKind(field.bvkf()) == FieldKind.None;
			}
			return true;
		}
	}
}
