/*
 * Keeps a stack of frames. Each frame has four stacks of pending entries: primary and secondary
 * borders, and primary and secondary copyable nodes. Only the top frame is ever read or written.
 * AddTextRun and AddElement push onto it, creating a first frame if none exists: End borders and
 * source-0 elements go to the secondary side, everything else to the primary side. WriteFrameItems
 * copies the top frame's pending entries into FontProperties, primary as start and secondary as
 * end. GetCurrentNode peeks the stack that matches a node's kind. PushFrame and PopFrame must be
 * balanced, because Stack.Pop throws InvalidOperationException on an empty stack.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenbeMex;

internal sealed partial class WarningFrameTracker
{
	private sealed partial class ElementFrame
	{
		/// <summary>
		/// Each stack starts with capacity 1 and belongs to one frame, so entries from an outer
		/// frame are hidden while an inner frame is on top.
		/// </summary>
		private readonly Stack<FrameEntry> primaryBorders = new Stack<FrameEntry>(1);

		private readonly Stack<FrameEntry> secondaryBorders = new Stack<FrameEntry>(1);

		private readonly Stack<FrameEntry> primaryNodes = new Stack<FrameEntry>(1);

		private readonly Stack<FrameEntry> secondaryNodes = new Stack<FrameEntry>(1);
	}

	private sealed partial class FrameEntry
	{
		private readonly DocumentNode2 node;

		/// <summary>
		/// When true, the entry is applied only to nodes that have an OfficeMath ancestor.
		/// </summary>
		private readonly bool mathOnly;

		internal FrameEntry(DocumentNode2 node)
			: this(node, false)
		{
		}

		internal FrameEntry(DocumentNode2 node, bool mathOnly)
		{
			this.node = node;
			this.mathOnly = mathOnly;
		}
	}

	/// <summary>
	/// May be null, in which case a missing element is not reported.
	/// </summary>
	private readonly IWarningCallback warningCallback;

	private readonly WarningSource warningSource;

	private readonly Stack<ElementFrame> frames = new Stack<ElementFrame>();

	public WarningFrameTracker(IWarningCallback warningCallback, WarningSource warningSource)
	{
		this.warningCallback = warningCallback;
		this.warningSource = warningSource;
	}

	internal void WriteFrameItems(FontProperties properties, Node node)
	{
		// With no frame pushed, nothing is written.
		if (frames.Count == 0)
		{
			return;
		}
		ElementFrame frame = frames.Peek();
		FrameEntry entry = frame.GetPendingPrimaryBorder();
		if (entry != null)
		{
			// Borders are applied before nodes, so when both are pending, the node's SetStart or
			// SetEnd call comes after the border's.
			properties.SetStart((BorderDescriptor)entry.GetNode());
		}
		entry = frame.GetPendingSecondaryBorder();
		if (entry != null)
		{
			properties.SetEnd((BorderDescriptor)entry.GetNode());
		}
		entry = frame.GetPendingPrimaryNode();
		// A math-only node is applied only when the target node is inside OfficeMath; otherwise it
		// is skipped for this call.
		if (entry != null && (!entry.IsMathOnly() || IsInsideOfficeMath(node)))
		{
			properties.SetStart((CopyableNode)entry.GetNode());
		}
		entry = frame.GetPendingSecondaryNode();
		if (entry != null && (!entry.IsMathOnly() || IsInsideOfficeMath(node)))
		{
			properties.SetEnd((CopyableNode)entry.GetNode());
		}
	}

	private static bool IsInsideOfficeMath(Node node)
	{
		return node.GetAncestor(NodeType.OfficeMath) != null;
	}

	internal void PushFrame()
	{
		frames.Push(new ElementFrame());
	}

	internal void PopFrame()
	{
		frames.Pop();
	}

	internal void AddTextRun(BorderDescriptor border)
	{
		// The first add creates a frame, so callers need not call PushFrame first.
		if (frames.Count == 0)
		{
			PushFrame();
		}
		ElementFrame frame = frames.Peek();
		if (border.GetBorderType() == BorderType2.End)
		{
			frame.PushSecondaryBorder(border);
		}
		else
		{
			frame.PushPrimaryBorder(border);
		}
	}

	internal void AddElement(CopyableNode element, bool mathOnly)
	{
		if (frames.Count == 0)
		{
			PushFrame();
		}
		ElementFrame frame = frames.Peek();
		// Source value 0 selects the secondary node stack, and any other value selects the primary
		// one.
		if ((int)element.GetSource() == 0)
		{
			frame.PushSecondaryNode(element, mathOnly);
		}
		else
		{
			frame.PushPrimaryNode(element, mathOnly);
		}
	}

	internal DocumentNode2 GetCurrentNode(DocumentNode2 node)
	{
		if (frames.Count == 0)
		{
			return null;
		}
		ElementFrame frame = frames.Peek();
		CopyableNode copyable = node as CopyableNode;
		BorderDescriptor border = node as BorderDescriptor;
		if (copyable != null)
		{
			return FindElement(copyable, frame);
		}
		if (border != null)
		{
			// Non-End borders read the primary border stack, and End borders read the secondary
			// one.
			return (border.GetBorderType() != BorderType2.End) ? frame.PeekPrimaryBorder().GetNode() : frame.PeekSecondaryBorder().GetNode();
		}
		// Nodes that are neither CopyableNode nor BorderDescriptor get null.
		return null;
	}

	private DocumentNode2 FindElement(CopyableNode element, ElementFrame frame)
	{
		FrameEntry entry = (((int)element.GetSource() == 0) ? frame.PeekSecondaryNode() : frame.PeekPrimaryNode());
		CopyableNode found = (CopyableNode)((entry != null) ? entry.GetNode() : null);
		// The warning is raised only when no entry is found and a callback is set; null is
		// returned either way.
		if (found == null && warningCallback != null)
		{
			WarningInfo info = new WarningInfo(WarningType.UnexpectedContent, warningSource, StringTable2.Lookup(-2076274946));
			warningCallback.Warning(info);
		}
		return found;
	}
}
