/*
 * Aligns two sequences of comparison nodes. A differ built on CompareNodes and AreNodesEqual
 * produces two aligned lists. MatchNodes then reorders the second list so that pages, hyperlinks
 * or shapes that IsSameNode pairs by name or id sit at the same index as their counterpart. The
 * options given to Align are stored in a field because CompareNodes, called by the differ, reads
 * them from there. Any exception during alignment is logged and rethrown as AlignmentException3.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal sealed class NodeAligner<T>
{
	/// <summary>
	/// Set on every Align call and shared by all calls on the same instance.
	/// </summary>
	private CompareOptions compareOptions;

	internal List<T>[] Align(T[] a, T[] b, CompareOptions c)
	{
		List<T>[] result;
		try
		{
			compareOptions = c;
			result = AlignCore(a, b, compareOptions);
		}
		catch (Exception ex)
		{
			LoggerHub.LogError("Fatal error in Aligner: " + ex.Message, ex);
			throw new AlignmentException3();
		}

		return result;
	}

	private List<T>[] AlignCore(IList<T> a, IList<T> b, CompareOptions c)
	{
		compareOptions = c;
		SequenceDiffer2<T> differ = new SequenceDiffer2<T>(
			new SequenceDiffer2<T>.AlignDelegate(CompareNodes),
			new SequenceDiffer2<T>.EqualityDelegate(AreNodesEqual));
		List<T>[] array = differ.cdbq(a, b);
		// Index 0 holds the aligned items from a and index 1 those from b.
		if (array[0].Count == 0 || array[1].Count == 0)
		{
			return array;
		}

		// Only the first element's type is checked; if it matches more than one of these kinds,
		// the matching pass runs again on the lists it has already reordered.
		if ((object)array[0][0] is ComparisonNodeBase || (object)array[1][0] is ComparisonNodeBase)
		{
			array = MatchNodes<T>(array[0], array[1], array);
		}

		if ((object)array[0][0] is ComparisonElement || (object)array[1][0] is ComparisonElement)
		{
			array = MatchNodes<T>(array[0], array[1], array);
		}

		if ((object)array[0][0] is IDrawingShape || (object)array[1][0] is IDrawingShape)
		{
			array = MatchNodes<T>(array[0], array[1], array);
		}

		return array;
	}

	/// <summary>
	/// For each non-null item in a, the first matching item in b at or after index i is swapped into index i. The
	/// reordered lists are written back into c.
	/// </summary>
	private static List<TNode>[] MatchNodes<TNode>(List<TNode> a, List<TNode> b, List<TNode>[] c)
	{
		// Only b is reordered, in place, and when b is c[1], as in AlignCore, c changes as it
		// goes; e.g. a = [P1, P2], b = [P2, P1]: at i = 0 b[1] matches and is swapped, giving [P1,
		// P2], and at i = 1 b[1] matches itself.
		for (int i = 0; i < a.Count; i++)
		{
			if ((object)a[i] != null)
			{
				for (int j = i; j < b.Count; j++)
				{
					if ((object)b[j] != null && IsSameNode<TNode>(a[i], b[j]))
					{
						TNode temp = b[i];
						b[i] = b[j];
						b[j] = temp;
						break;
					}
				}
			}
		}

		c[0] = a;
		c[1] = b;
		return c;
	}

	private static bool IsSameNode<TNode>(TNode a, TNode b)
	{
		// Dispatches on the exact runtime type name of a, so types with other names fall to the
		// default and never match; b is cast to the same base type as a.
		string name = a.GetType().Name;
		bool result;
		switch (name)
		{
			case "ComparisonPage":
				result = ((ComparisonNodeBase)(object)a).Style.Names.Name.Equals(((ComparisonNodeBase)(object)b).Style.Names.Name);
				break;
			case "ComparisonHyperlink":
				result = ((ComparisonElement)(object)a).Name.Equals(((ComparisonElement)(object)b).Name);
				break;
			case "ComparisonShape":
			{
				IDrawingShape comparisonShape = (object)a as IDrawingShape;
				IDrawingShape comparisonShape2 = (object)b as IDrawingShape;
				// Shapes match only when both are IDrawingShape with equal Id and the names from
				// ReplaceOrDefaultName also agree.
				if (comparisonShape2 != null && comparisonShape != null && comparisonShape.Id.Equals(comparisonShape2.Id))
				{
					result = ValueHelpers2.ReplaceOrDefaultName(comparisonShape.Style.Names.NameU, comparisonShape.GetMasterObject(), comparisonShape.GetMasterName())
						.Equals(ValueHelpers2.ReplaceOrDefaultName(comparisonShape2.Style.Names.NameU, comparisonShape2.GetMasterObject(), comparisonShape2.GetMasterName()));
				}
				else
				{
					result = false;
				}

				break;
			}
			default:
				result = false;
				break;
		}

		return result;
	}

	private static bool AreNodesEqual(T a, T b)
	{
		// A text node whose text differs still falls through to the style-name check below.
		ITextNode textNode = (object)a as ITextNode;
		if (textNode != null)
		{
			ITextNode otherTextNode = (object)b as ITextNode;
			if (otherTextNode != null && textNode.Text.Equals(otherTextNode.Text))
			{
				return true;
			}
		}

		ComparisonNodeBase node = (object)a as ComparisonNodeBase;
		if (node != null)
		{
			ComparisonNodeBase otherNode = (object)b as ComparisonNodeBase;
			if (otherNode != null && node.Style.Names.Name.Equals(otherNode.Style.Names.Name))
			{
				return true;
			}
		}

		return false;
	}

	private int CompareNodes(T a, T b)
	{
		// A new TextComparer is built on each call from the options that Align stored.
		TextComparer comparer = new TextComparer(compareOptions);
		return comparer.CompareObjects<T>(a, b);
	}
}
