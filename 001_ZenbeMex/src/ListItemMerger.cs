/*
 * Moves floating images between list item paragraphs of one group. WriteRange walks every group of
 * each non-empty source. MergeGroup takes the paragraph of the group's first item as the default
 * target. For each later item, it moves the floating images of the paragraphs under that item's
 * first rule into a target paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ListItemMerger : IRangeWriter2
{
	public ListItemMerger()
	{
	}
	public void WriteRange(IEnumerable<ContentSource2> sources)
	{
		foreach (ContentSource2 source in sources)
		{
			if (!source.IsEmpty())
			{
				foreach (IGenericRecord<LayoutContext8> group in source.GetGroups())
				{
					MergeGroup(group);
				}
			}
		}
	}
	private static void MergeGroup(IGenericRecord<LayoutContext8> group)
	{
		// A single-item group has nothing to merge. The group must hold at least one item, because
		// item 0 is read next.
		if (group.GetItems().Count == 1)
		{
			return;
		}
		Paragraph2 firstParagraph = FindParagraph(group.GetItems()[0].GetRules());
		for (int i = 1; i < group.GetItems().Count; i++)
		{
			TextCell<LayoutContext8> cell = group.GetItems()[i];
			if (cell.GetRules().Count != 0)
			{
				ParagraphBoundsGroup firstGroup = cell.GetRules()[0].GetBoundsGroup();
				// An item with one rule sends its images to the first item's paragraph. An item
				// with more rules sends them to a paragraph found among its rules after the first.
				MoveImages(cell.GetRules().Count == 1 ? firstParagraph : FindParagraph(cell.GetRules().Skip(1)), firstGroup);
			}
		}
	}
	/// <summary>
	/// Returns the first child accepted by the container predicate, from the bounds group of the
	/// first rule accepted by the item predicate. Gives null when no rule matches, when the rule
	/// has no bounds group, or when that child is not a Paragraph2.
	/// </summary>
	private static Paragraph2 FindParagraph(IEnumerable<LayoutContext8> rules)
	{
		LayoutContext8 rule = rules.FirstOrDefault(DelegateCache.ItemPredicate ?? (DelegateCache.ItemPredicate = new Func<LayoutContext8, bool>(DelegateCache.Instance.Matches)));
		if (rule == null)
		{
			return null;
		}
		ParagraphBoundsGroup boundsGroup = rule.GetBoundsGroup();
		if (boundsGroup == null)
		{
			return null;
		}
		return boundsGroup.GetChildren().FirstOrDefault<LayoutElement2>(DelegateCache.ContainerPredicate ?? (DelegateCache.ContainerPredicate = new Func<LayoutElement2, bool>(DelegateCache.Instance.Matches))) as Paragraph2;
	}
	private static void MoveImages(Paragraph2 target, ParagraphBoundsGroup group)
	{
		// A missing target or group makes the move a no-op.
		if (target == null || group == null)
		{
			return;
		}
		foreach (LayoutElement2 element in group.GetChildren())
		{
			Paragraph2 source = element as Paragraph2;
			if (source?.GetFloatingImages().Count > 0)
			{
				target.AddRuns(source.GetFloatingImages());
				// The source list is emptied after copying, so each image ends up in the target
				// only.
				source.GetFloatingImages().Clear();
			}
		}
	}
	[Serializable]
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Created on first use in FindParagraph and reused after that; both delegates bind to
		/// Matches on the shared Instance.
		/// </summary>
		public static Func<LayoutContext8, bool> ItemPredicate;
		public static Func<LayoutElement2, bool> ContainerPredicate;
		public static readonly DelegateCache Instance = new DelegateCache();
		public DelegateCache()
		{
		}
	}
}
