/*
 * Tracks a node in a document tree plus an offset inside it, and walks the tree one position at a
 * time. Move tries its steps in a fixed order: step inside a leaf, enter a composite, jump to the
 * far end, go to a sibling, climb to the parent. It reports which step happened to an optional
 * IPrinter. Tree links come from an INodeNavigator, and each node's length is cached until the
 * node changes.
 */
using System;
using ZenbeMex;

internal sealed partial class NodeCursor
{
	internal NodeCursor(Node node) : this(node, 0)
	{
	}

	internal NodeCursor(Node node, int length) : this(node, length, new NodeCursor.DefaultNodeNavigator())
	{
	}

	internal static NodeCursor CreateAtStart(Node node)
	{
		NodeCursor cursor = new NodeCursor(node);
		cursor.MoveToStart();
		return cursor;
	}

	internal static NodeCursor CreateAtEnd(Node node)
	{
		NodeCursor cursor = new NodeCursor(node);
		cursor.MoveToEnd();
		return cursor;
	}

	/// <summary>
	/// The second argument becomes the starting position. InvalidateLength is required because
	/// cachedLength would otherwise start at 0, making every node look empty.
	/// </summary>
	internal NodeCursor(Node node, int length, NodeCursor.INodeNavigator navigator)
	{
		this.node = node;
		this.navigator = navigator;
		this.SetPosition(length);
		this.InvalidateLength();
	}

	internal Node GetNode()
	{
		return this.node;
	}

	internal void SetNode(Node value)
	{
		this.node = value;
		this.InvalidateLength();
	}

	internal int GetPosition()
	{
		return this.position;
	}

	internal void SetPosition(int value)
	{
		this.position = value;
	}

	internal bool IsAtStart()
	{
		return 0 >= this.GetPosition();
	}

	internal bool IsAtEnd()
	{
		return this.GetLength() <= this.GetPosition();
	}

	internal bool IsNodeNull()
	{
		return this.GetNode() == null;
	}

	internal void MoveToStart()
	{
		this.SetPosition(0);
	}

	internal void MoveToEnd()
	{
		this.SetPosition(this.GetLength());
	}

	internal bool Move(Node stopNode, bool forward, bool enterComposites, bool includeFiltered, bool stepWithinNode, bool singleStep)
	{
		return this.Move(stopNode, forward, enterComposites, includeFiltered, stepWithinNode, singleStep, null);
	}

	internal static readonly NodeCursor Empty = new NodeCursor((Node)null);

	/// <summary>
	/// A null node is replaced by stopNode, placed at its start or end. Otherwise the position is
	/// first clamped into 0..length, since SetPosition accepts any value. The first step that
	/// succeeds sets the event: 1 inside the node, 5 entered a composite, 2 boundary, 3 sibling, 4
	/// parent. The method returns false when none applies.
	/// </summary>
	internal bool Move(Node stopNode, bool forward, bool enterComposites, bool includeFiltered, bool stepWithinNode, bool singleStep, IPrinter listener)
	{
		if (this.IsNodeNull())
		{
			if (stopNode == null)
			{
				throw new ArgumentNullException("newNode");
			}
			this.SetNode(stopNode);
			this.SetPosition(forward ? 0 : this.GetLength());
			return true;
		}
		else
		{
			this.SetPosition(Math.Min(this.GetLength(), Math.Max(0, this.GetPosition())));
			WalkEvent walkEvent = (WalkEvent)0;
			if (this.TryStepWithinNode(forward, stepWithinNode, singleStep))
			{
				walkEvent = (WalkEvent)1;
			}
			else if (this.TryEnterComposite(stopNode, forward, enterComposites, includeFiltered))
			{
				walkEvent = (WalkEvent)5;
			}
			else if (this.TryMoveToBoundary(forward, singleStep))
			{
				walkEvent = (WalkEvent)2;
			}
			else if (this.TryMoveToSibling(stopNode, forward))
			{
				walkEvent = (WalkEvent)3;
			}
			else if (this.TryMoveToParent(stopNode, forward, enterComposites, includeFiltered, stepWithinNode, singleStep))
			{
				walkEvent = (WalkEvent)4;
			}
			if ((int)walkEvent != 0)
			{
				if (listener != null)
				{
					listener.Print(walkEvent);
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Moves once and, unless that lands on the end of a leaf, once more. With skipInside true,
	/// from the end of one run the first move reaches a following leaf sibling's start, and the
	/// second jumps to its end.
	/// </summary>
	internal bool Advance(bool skipInside)
	{
		bool flag = this.Move(null, true, true, true, !skipInside, true);
		if (flag && !this.IsAtLeafEnd())
		{
			flag = this.Move(null, true, true, true, !skipInside, true);
		}
		return flag;
	}

	internal bool IsAtLeafEnd()
	{
		return !this.GetNode().IsComposite && this.IsAtEnd();
	}

	internal bool IsSamePosition(NodeCursor other)
	{
		return other != null && this.IsSameNode(other) && this.GetPosition() == other.GetPosition();
	}

	internal bool IsSameNode(NodeCursor other)
	{
		return other != null && this.GetNode() == other.GetNode();
	}

	/// <summary>
	/// Shallow copy: the clone shares the node and navigator references, while position and cached
	/// length are copied values.
	/// </summary>
	internal NodeCursor Clone()
	{
		return (NodeCursor)base.MemberwiseClone();
	}

	private bool TryStepWithinNode(bool forward, bool stepWithinNode, bool singleStep)
	{
		if (this.GetNode() is CompositeNode)
		{
			return false;
		}
		if (!stepWithinNode)
		{
			return false;
		}
		// Moving forward needs room for one unit with singleStep and two without. Example: with
		// length 5, position 4 moves to 5 only when singleStep is true; otherwise it stays at 4.
		if (forward)
		{
			if (this.GetPosition() + (singleStep ? 1 : 2) > this.GetLength())
			{
				return false;
			}
			int num = this.GetPosition();
			this.SetPosition(num + 1);
		}
		else
		{
			if (this.GetPosition() - (singleStep ? 1 : 2) < 0)
			{
				return false;
			}
			int num = this.GetPosition();
			this.SetPosition(num - 1);
		}
		return true;
	}

	private bool TryEnterComposite(Node stopNode, bool forward, bool enterComposites, bool includeFiltered)
	{
		if (!enterComposites)
		{
			return false;
		}
		// Entering is possible only at the start when moving forward, or at the end when moving
		// backward.
		if (!forward || !this.IsAtStart())
		{
			if (forward || !this.IsAtEnd())
			{
				return false;
			}
		}
		if (!includeFiltered && this.GetNode() != stopNode && NodeFilter2.ehsj(this.GetNode()))
		{
			return false;
		}
		if (!this.GetNode().IsComposite)
		{
			return false;
		}
		CompositeNode compositeNode = (CompositeNode)this.GetNode();
		if (this.navigator.GetNextNode(compositeNode) == null)
		{
			return false;
		}
		// SetNode runs before SetPosition, so GetLength measures the new node rather than the
		// composite.
		this.SetNode(forward ? this.navigator.GetNextNode(compositeNode) : this.navigator.GetPreviousNode(compositeNode));
		this.SetPosition(forward ? 0 : this.GetLength());
		return true;
	}

	private bool TryMoveToBoundary(bool forward, bool singleStep)
	{
		if (!singleStep)
		{
			return false;
		}
		if (forward)
		{
			if (this.IsAtEnd())
			{
				return false;
			}
			this.MoveToEnd();
		}
		else
		{
			if (this.IsAtStart())
			{
				return false;
			}
			this.MoveToStart();
		}
		return true;
	}

	private bool TryMoveToSibling(Node stopNode, bool forward)
	{
		if (stopNode == this.GetNode())
		{
			return false;
		}
		if (forward && this.navigator.GetFirstSibling(this.GetNode()) != null)
		{
			this.SetNode(this.navigator.GetFirstSibling(this.GetNode()));
			this.SetPosition(0);
			return true;
		}
		if (!forward && this.navigator.GetLastSibling(this.GetNode()) != null)
		{
			this.SetNode(this.navigator.GetLastSibling(this.GetNode()));
			this.SetPosition(this.GetLength());
			return true;
		}
		return false;
	}

	private bool TryMoveToParent(Node stopNode, bool forward, bool enterComposites, bool includeFiltered, bool stepWithinNode, bool singleStep)
	{
		if (this.GetNode() == stopNode)
		{
			return false;
		}
		CompositeNode compositeNode = this.navigator.GetParentComposite(this.GetNode());
		if (compositeNode == null)
		{
			return false;
		}
		if (!includeFiltered && stopNode != compositeNode && NodeFilter2.ehsj(compositeNode))
		{
			return false;
		}
		// The parent is entered at its far end in the walk direction. Unless singleStep is set,
		// Move runs again without singleStep to carry on past it.
		this.SetNode(compositeNode);
		this.SetPosition(forward ? this.GetLength() : 0);
		return singleStep || this.Move(stopNode, forward, enterComposites, includeFiltered, stepWithinNode, false);
	}

	/// <summary>
	/// Run nodes whose fgfg().bedl(885) is false take their length from fcve(); every other node
	/// counts as one unit. The value stays cached until InvalidateLength resets it to -1.
	/// </summary>
	private int GetLength()
	{
		if (this.cachedLength == -1)
		{
			if (NodeType.Run == this.GetNode().NodeType && !((Run)this.GetNode()).fgfg().bedl(885))
			{
				this.cachedLength = this.GetNode().fcve();
			}
			else
			{
				this.cachedLength = 1;
			}
		}
		return this.cachedLength;
	}

	internal void InvalidateLength()
	{
		this.cachedLength = -1;
	}

	internal interface INodeNavigator
	{
		CompositeNode GetParentComposite(Node child);

		Node GetFirstSibling(Node node);

		Node GetLastSibling(Node node);

		Node GetNextNode(Node node);

		Node GetPreviousNode(Node node);
	}

	private sealed partial class DefaultNodeNavigator : NodeCursor.INodeNavigator
	{
	}

	private int position;

	private readonly NodeCursor.INodeNavigator navigator;

	private Node node;

	private int cachedLength;
}
