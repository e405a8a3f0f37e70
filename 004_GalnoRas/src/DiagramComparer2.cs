/*
 * Compares two trees of diagram nodes and returns a result list whose nodes carry a ChangeType.
 * CompareNodes aligns both sides with NodeAligner, then CompareAligned walks the pairs by
 * position, records style differences and recurses into shapes or paragraphs, while text-node
 * lists go to RunComparer2. Unmatched nodes become Inserted or Deleted, and the marks are set on
 * the node objects themselves.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Diagram.Core;
using GalnoRas.Comparison.Options;

internal sealed class DiagramComparer2
{
	/// <summary>
	/// Any failure is logged with its message and reaches callers only as a
	/// DocumentComparisonException with a fixed message.
	/// </summary>
	internal List<IComparisonNode2> CompareComponents(IComparisonNode2[] sourceNodes, IComparisonNode2[] targetNodes, CompareOptions options)
	{
		try
		{
			return CompareNodes(sourceNodes, targetNodes, options);
		}
		catch (Exception ex)
		{
			string message = "Fatal error in CompareComponents" + ex.Message;
			LoggerHub.LogError(message, ex);
			throw new DocumentComparisonException("Error occurred in comparing Diagram documents");
		}
	}

	private List<IComparisonNode2> CompareNodes(IComparisonNode2[] sourceNodes, IComparisonNode2[] targetNodes, CompareOptions options)
	{
		List<IComparisonNode2> list = new List<IComparisonNode2>();
		// With both sides empty, an empty list is returned. With one side empty, every node is
		// marked Deleted or Inserted without alignment.
		if (sourceNodes.Length != 0 && targetNodes.Length != 0)
		{
			List<IComparisonNode2>[] array = AlignNodes(sourceNodes, targetNodes, options);
			IComparisonNode2[] array2 = new IComparisonNode2[0];
			IComparisonNode2[] array3 = new IComparisonNode2[0];
			// Align gives the source side at index 0 and the target at index 1. CompareAligned
			// reads both at the same position and treats a null slot as unmatched.
			if (array != null)
			{
				array2 = array[0].ToArray();
				array3 = array[1].ToArray();
			}
			list = CompareAligned(array2, array3, options);
			FixDeletedParents(list);
		}
		else if (sourceNodes.Length != 0)
		{
			AddWithType(list, sourceNodes, ChangeType.Deleted);
		}
		else if (targetNodes.Length != 0)
		{
			AddWithType(list, targetNodes, ChangeType.Inserted);
		}
		return list;
	}

	private static void AddWithType(ICollection<IComparisonNode2> target, IEnumerable<IComparisonNode2> nodes, ChangeType changeType)
	{
		foreach (IComparisonNode2 item in nodes)
		{
			IComparisonNode2 node = item;
			node.Type = changeType;
			target.Add(node);
			string message = "Add " + node.GetType().Name + changeType;
			LoggerHub.LogTrace(message);
		}
	}

	private static List<IComparisonNode2>[] AlignNodes(IComparisonNode2[] sourceNodes, IComparisonNode2[] targetNodes, CompareOptions options)
	{
		string msg = "Start aligning nodes";
		LoggerHub.LogTrace(msg);
		NodeAligner<IComparisonNode2> aligner = new NodeAligner<IComparisonNode2>();
		return aligner.Align(sourceNodes, targetNodes, options);
	}

	private List<IComparisonNode2> CompareAligned(IList<IComparisonNode2> sourceNodes, IList<IComparisonNode2> targetNodes, CompareOptions options)
	{
		List<IComparisonNode2> list = new List<IComparisonNode2>();
		List<IComparisonNode2> list2 = new List<IComparisonNode2>();
		int num = 0;
		// Only the first pair is checked. If both are text nodes, the whole list is compared as
		// text runs and the loop is skipped.
		if (sourceNodes[0] is ITextNode && targetNodes[0] is ITextNode)
		{
			return CompareTextRuns(sourceNodes, targetNodes, options);
		}
		for (int i = 0; i < sourceNodes.Count; i++)
		{
			if (sourceNodes[i] != null && targetNodes[i] != null)
			{
				// A pair whose Type values differ is skipped and adds nothing to the result.
				if (!targetNodes[i].Type.Equals(sourceNodes[i].Type))
				{
					continue;
				}
				IComparisonNode2[] array = new IComparisonNode2[0];
				IComparisonNode2[] array2 = new IComparisonNode2[0];
				// Shapes and text nodes are not added here. Shapes reach the result through
				// DiagramComparer.Compare below.
				if (!(sourceNodes[i] is IDrawingShape) && !(sourceNodes[i] is ITextNode))
				{
					list.Add(targetNodes[i]);
				}
				// The style difference is stored on the target before its children are compared,
				// so ApplyStyleChanges can read it afterwards.
				targetNodes[i].StyleChangeInfo = StylesComparer.CompareStyles(sourceNodes[i], targetNodes[i]);
				if (sourceNodes[i] is ComparisonNodeBase && targetNodes[i] is ComparisonNodeBase)
				{
					array = ((ComparisonNodeBase)sourceNodes[i]).Shapes.ToArray();
					array2 = ((ComparisonNodeBase)targetNodes[i]).Shapes.ToArray();
					GroupComparison.SplitGroups(((ComparisonNodeBase)sourceNodes[i]).GroupsCollection, ((ComparisonNodeBase)targetNodes[i]).GroupsCollection, options);
				}
				else if (sourceNodes[i] is IDrawingShape && targetNodes[i] is IDrawingShape)
				{
					array = ((IDrawingShape)sourceNodes[i]).Paragraphs.ToArray();
					array2 = ((IDrawingShape)targetNodes[i]).Paragraphs.ToArray();
				}
				// Unless both nodes are text, the child arrays are compared recursively: pages
				// supply their shapes and shapes their paragraphs.
				if (!(sourceNodes[i] is ITextNode) || !(targetNodes[i] is ITextNode))
				{
					list2 = CompareNodes(array, array2, options);
				}
				if (sourceNodes[i] is IDrawingShape && targetNodes[i] is IDrawingShape)
				{
					List<IComparisonNode2> list3 = DiagramComparer.Compare(sourceNodes[i], targetNodes[i], list2.ToArray(), options);
					// When the shape comparison yields two nodes, the result gains an extra entry,
					// so num raises the merge index of this and every later pair by one.
					if (list3.Count == 2)
					{
						num++;
					}
					list.AddRange(list3.ToArray());
				}
				ApplyStyleChanges(list2, targetNodes[i]);
				// For example, if the shape at i = 0 yields two nodes, num becomes 1, that shape
				// merges at index 1, and the next pair merges at index 2.
				list = MergeChildren(targetNodes[i], list2, list, i + num);
			}
			else
			{
				list = AddUnmatched(sourceNodes[i], targetNodes[i], list, i);
			}
		}
		return list;
	}

	private static List<IComparisonNode2> CompareTextRuns(IList<IComparisonNode2> sourceNodes, IList<IComparisonNode2> targetNodes, CompareOptions options)
	{
		return RunComparer2.CompareRuns(new List<IComparisonNode2>(sourceNodes), new List<IComparisonNode2>(targetNodes), options);
	}

	/// <summary>
	/// Under a text parent the children take StyleChanged; otherwise the parent itself does.
	/// Inserted and Deleted always win over a style change.
	/// </summary>
	private static void ApplyStyleChanges(IEnumerable<IComparisonNode2> children, IComparisonNode2 parent)
	{
		if (parent is ITextNode)
		{
			foreach (ITextNode item in children)
			{
				ITextNode obj = item;
				if (obj.StyleChangeInfo.Length != 0 && obj.Type != ChangeType.Inserted && obj.Type != ChangeType.Deleted)
				{
					obj.Type = ChangeType.StyleChanged;
				}
			}
		}
		else if (parent.StyleChangeInfo.Length != 0 && parent.Type != ChangeType.Deleted && parent.Type != ChangeType.Inserted)
		{
			parent.Type = ChangeType.StyleChanged;
		}
	}

	/// <summary>
	/// Writes the compared children back into the result entry at index, replacing its shapes or
	/// paragraphs. Text parents instead append their children to the end of the result.
	/// </summary>
	private static List<IComparisonNode2> MergeChildren(IComparisonNode2 node, List<IComparisonNode2> children, List<IComparisonNode2> result, int index)
	{
		if (node is ComparisonNodeBase)
		{
			((ComparisonNodeBase)result[index]).Shapes.Clear();
			// Deleted shapes are attached virtually to this result page and all others to their
			// own Parent. Every child must be an IDrawingShape, since the loop casts it.
			foreach (IDrawingShape item in children)
			{
				item.VirtualParent = ((item.Type == ChangeType.Deleted) ? result[index] : item.Parent);
				((ComparisonNodeBase)result[index]).Shapes.Add(item);
			}
		}
		else if (node is IDrawingShape)
		{
			// For an inserted or deleted shape, the paragraphs of the entry at index and of the
			// entry before it are reset to NotModified.
			if (node.Type == ChangeType.Deleted || node.Type == ChangeType.Inserted)
			{
				foreach (ITextNode paragraph in ((IDrawingShape)result[index - 1]).Paragraphs)
				{
					paragraph.Type = ChangeType.NotModified;
				}
				foreach (ITextNode paragraph2 in ((IDrawingShape)result[index]).Paragraphs)
				{
					paragraph2.Type = ChangeType.NotModified;
				}
			}
			else
			{
				((IDrawingShape)result[index]).Paragraphs.Clear();
				foreach (ITextNode item2 in children)
				{
					((IDrawingShape)result[index]).Paragraphs.Add(item2);
				}
			}
		}
		else if (node is ITextNode)
		{
			result.AddRange(children.ToArray());
		}
		return result;
	}

	/// <summary>
	/// The inserted target is added before the deleted source. The index is used only in the trace
	/// message.
	/// </summary>
	private static List<IComparisonNode2> AddUnmatched(IComparisonNode2 sourceNode, IComparisonNode2 targetNode, List<IComparisonNode2> result, int index)
	{
		if (targetNode != null)
		{
			targetNode.Type = ChangeType.Inserted;
			result.Add(targetNode);
			LoggerHub.LogTrace(targetNode.GetType().Name + " was added as " + targetNode.Type + " with position " + index + ".");
		}
		if (sourceNode != null)
		{
			sourceNode.Type = ChangeType.Deleted;
			result.Add(sourceNode);
			LoggerHub.LogTrace(sourceNode.GetType().Name + " was added as " + sourceNode.Type + " with position " + index + ".");
		}
		return result;
	}

	/// <summary>
	/// Runs only when the first node is a page. Non-deleted pages get VirtualParent = Parent.
	/// Deleted pages then take the last kept page's virtual parent, and they stay unchanged if
	/// every page was deleted.
	/// </summary>
	private static void FixDeletedParents(IList<IComparisonNode2> nodes)
	{
		if (nodes.Count <= 0 || !(nodes[0] is ComparisonNodeBase))
		{
			return;
		}
		ComparisonNodeBase lastKept = null;
		List<IComparisonNode2> list = new List<IComparisonNode2>();
		foreach (IComparisonNode2 item in nodes)
		{
			if (item == null)
			{
				continue;
			}
			ComparisonNodeBase page = item as ComparisonNodeBase;
			if (page == null)
			{
				continue;
			}
			if (page.Type.Equals(ChangeType.Deleted))
			{
				list.Add(page);
				continue;
			}
			page.VirtualParent = page.Parent;
			lastKept = page;
		}
		if (lastKept == null)
		{
			return;
		}
		foreach (ComparisonNodeBase item2 in list)
		{
			if (item2 != null)
			{
				item2.VirtualParent = lastKept.VirtualParent;
			}
		}
	}
}
