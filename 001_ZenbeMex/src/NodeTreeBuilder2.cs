/*
 * Builds nested list levels under a root node, adding one item per call to AppendLevel. Open
 * levels are kept on a stack whose depth gives the current level index, which is -1 when none are
 * open. AppendLevel closes levels down to the requested index or opens new ones up to it, then
 * adds an item to the top level. Headings and infos that are not list restarts close every level.
 * Closing prunes the tree: an empty level is removed, and a level whose only child is another
 * level is replaced by that child.
 */
using System.Collections.Generic;

using ZenbeMex;

/// <summary>
/// Builds a tree of nested list level nodes below a root node.
/// </summary>
internal sealed partial class NodeTreeBuilder2
{
	/// <summary>
	/// Item started by the last AppendLevel call. It is null after CloseAllLevels.
	/// </summary>
	private VisitingNode mCurrentNode;
	private readonly Stack<ListLevelNode> mLevels;
	private readonly CompositeNode5 mRoot;

	/// <summary>
	/// Creates new instance.
	/// </summary>
	/// <param name="root">The node that receives the top list level.</param>
	public NodeTreeBuilder2(CompositeNode5 root)
	{
		mRoot = root;
		mLevels = new Stack<ListLevelNode>();
		// The stack is still empty here, so this call only clears mCurrentNode.
		CloseAllLevels();
	}

	/// <summary>
	/// Closes all open list levels.
	/// </summary>
	public void CloseAllLevels()
	{
		if (HasOpenLevels())
			CloseLevelsAbove(-1);

		mCurrentNode = null;
	}

	/// <summary>
	/// Opens or closes list levels as the given information requires and starts a new item.
	/// </summary>
	public void AppendLevel(ChartAxisLayoutCache info)
	{
		if (IsHeading(info) || !info.IsListRestart())
		{
			CloseAllLevels();
			return;
		}

		// With three levels open (current 2) and target 0, levels 2 and 1 are closed. With none
		// open (current -1) and target 1, two levels are opened. When the index already matches,
		// nothing opens and only a new item is added.
		if (GetCurrentLevel() > info.GetListLevelIndex())
			CloseLevelsAbove(info.GetListLevelIndex());
		else
			OpenLevels(info);

		mCurrentNode = new VisitingNode();
		mCurrentNode.AddChild(ContextFactory.CreateNode(info.GetCustomNodeId()));
		GetTopLevel().AddChild(mCurrentNode);
	}

	private void OpenLevels(ChartAxisLayoutCache info)
	{
		while (GetCurrentLevel() < info.GetListLevelIndex())
		{
			ListLevelNode level = new ListLevelNode(GetNumberKind(info.GetNumberStyle()));
			GetInsertionParent().AddChild(level);
			mLevels.Push(level);
		}
	}

	private void CloseLevelsAbove(int levelIndex)
	{
		while (GetCurrentLevel() > levelIndex)
		{
			ListLevelNode level = mLevels.Pop();
			// A parent that is not a CompositeNode5 becomes null, and the popped level is then
			// left where it is.
			CompositeNode5 parent = level.Parent() as CompositeNode5;
			CollapseLevel(level, parent);
		}
	}

	private static void CollapseLevel(ListLevelNode level, CompositeNode5 parent)
	{
		if (parent == null)
			return;

		if (level.ChildCount() == 0)
		{
			parent.RemoveChild(level);
			return;
		}

		// A level whose only child is itself a level is removed, and that child is added to the
		// parent through AddChild.
		ListLevelNode singleChild = level.ChildCount() == 1 ? level[0] as ListLevelNode : null;
		if (singleChild != null)
		{
			parent.RemoveChild(level);
			parent.AddChild(singleChild);
		}
	}

	/// <summary>
	/// New levels go under the root when no level is open. When the current item belongs to the top
	/// level, they go under that item's first VisitableWrapper child, so a deeper list nests inside
	/// the item. Otherwise they go under the top level.
	/// </summary>
	private CompositeNode5 GetInsertionParent()
	{
		ListLevelNode topLevel = GetTopLevel();
		if (topLevel == null)
			return mRoot;

		if (mCurrentNode == null || mCurrentNode.Parent() != topLevel)
			return topLevel;

		for (int i = 0; i < mCurrentNode.ChildCount(); i++)
		{
			VisitableWrapper wrapper = mCurrentNode[i] as VisitableWrapper;
			if (wrapper != null)
				return wrapper;
		}

		return topLevel;
	}

	private static bool IsHeading(ChartAxisLayoutCache info)
	{
		// Outline levels 0 to 5 inclusive count as headings.
		return (int)info.GetOutlineLevel() >= 0 && (int)info.GetOutlineLevel() <= 5;
	}

	/// <summary>
	/// Decimal-like styles map to Decimal, and Roman and letter styles map by case. Bullet and
	/// Custom both map to Bullet, a long set of other styles maps to Other, and None or any
	/// unlisted style maps to None.
	/// </summary>
	private static ListNumberKind GetNumberKind(NumberStyle style)
	{
		switch (style)
		{
			case NumberStyle.Arabic:
			case NumberStyle.ArabicFullWidth:
			case NumberStyle.ArabicHalfWidth:
			case NumberStyle.DecimalFullWidth:
			case NumberStyle.LeadingZero:
			case NumberStyle.NumberInDash:
				return ListNumberKind.Decimal;
			case NumberStyle.UppercaseRoman:
				return ListNumberKind.UpperRoman;
			case NumberStyle.LowercaseRoman:
				return ListNumberKind.LowerRoman;
			case NumberStyle.UppercaseLetter:
			case NumberStyle.UppercaseRussian:
				return ListNumberKind.UpperLetter;
			case NumberStyle.LowercaseLetter:
			case NumberStyle.LowercaseRussian:
				return ListNumberKind.LowerLetter;
			case NumberStyle.Ordinal:
			case NumberStyle.Number:
			case NumberStyle.OrdinalText:
			case NumberStyle.Hex:
			case NumberStyle.ChicagoManual:
			case NumberStyle.Kanji:
			case NumberStyle.KanjiDigit:
			case NumberStyle.AiueoHalfWidth:
			case NumberStyle.IrohaHalfWidth:
			case NumberStyle.KanjiTraditional:
			case NumberStyle.KanjiTraditional2:
			case NumberStyle.NumberInCircle:
			case NumberStyle.Aiueo:
			case NumberStyle.Iroha:
			case NumberStyle.Ganada:
			case NumberStyle.Chosung:
			case NumberStyle.GB1:
			case NumberStyle.GB2:
			case NumberStyle.GB3:
			case NumberStyle.GB4:
			case NumberStyle.Zodiac1:
			case NumberStyle.Zodiac2:
			case NumberStyle.Zodiac3:
			case NumberStyle.TradChinNum1:
			case NumberStyle.TradChinNum2:
			case NumberStyle.TradChinNum3:
			case NumberStyle.TradChinNum4:
			case NumberStyle.SimpChinNum1:
			case NumberStyle.SimpChinNum2:
			case NumberStyle.SimpChinNum3:
			case NumberStyle.SimpChinNum4:
			case NumberStyle.HanjaRead:
			case NumberStyle.HanjaReadDigit:
			case NumberStyle.Hangul:
			case NumberStyle.Hanja:
			case NumberStyle.Hebrew1:
			case NumberStyle.Arabic1:
			case NumberStyle.Hebrew2:
			case NumberStyle.Arabic2:
			case NumberStyle.HindiLetter1:
			case NumberStyle.HindiLetter2:
			case NumberStyle.HindiArabic:
			case NumberStyle.HindiCardinalText:
			case NumberStyle.ThaiLetter:
			case NumberStyle.ThaiArabic:
			case NumberStyle.ThaiCardinalText:
			case NumberStyle.VietCardinalText:
				return ListNumberKind.Other;
			case NumberStyle.Bullet:
				return ListNumberKind.Bullet;
			case NumberStyle.Custom:
				return ListNumberKind.Bullet;
			case NumberStyle.None:
			default:
				return ListNumberKind.None;
		}
	}

	/// <summary>
	/// Returns true if at least one list level is open.
	/// </summary>
	public bool HasOpenLevels()
	{
		return mLevels.Count > 0;
	}

	/// <summary>
	/// Returns the item that was started last.
	/// </summary>
	public VisitingNode GetCurrentNode()
	{
		return mCurrentNode;
	}

	/// <summary>
	/// Index of the deepest open level, so -1 when the stack is empty.
	/// </summary>
	private int GetCurrentLevel()
	{
		return mLevels.Count - 1;
	}
}
