/*
 * Flattens nested drawing groups in two passes. A visitor pass first collects each ShapeGroup that
 * has no styling of its own. Then, for each collected group that still has a parent, its children
 * are inserted into the nearest uncollected ancestor and SwitchListsToCopies is called on the
 * group. The tree is only changed after traversal has finished.
 */
using System.Collections.Generic;

internal sealed class ListFlattener : INodeVisitor2
{
	Drawable mSrcStory;
	readonly List<DrawingBuilder> mCopiedParagraphs = new List<DrawingBuilder>();

	private ListFlattener(Drawable story)
	{
		mSrcStory = story;
	}

	public static void Process(Drawable story)
	{
		ListFlattener copier = new ListFlattener(story);
		copier.Traverse();
		copier.ReplaceParagraphLists();
	}

	private void Traverse()
	{
		mSrcStory.Accept(this);
	}

	private void ReplaceParagraphLists()
	{
		foreach (DrawingBuilder copiedPara in mCopiedParagraphs)
		{
			this.ReplaceParagraphList(copiedPara);
		}
	}

	private void ReplaceParagraphList(DrawingBuilder srcPara)
	{
		if (srcPara.GetParent() == null)
			return;

		if (srcPara.GetChildCount() > 0)
			UpdateContainingList(srcPara);

		srcPara.SwitchListsToCopies();
	}

	private void UpdateContainingList(DrawingBuilder srcPara)
	{
		if (srcPara.GetChildCount() == 0)
			return;

		DrawingBuilder firstPara = srcPara;
		Drawable srcParaStory = srcPara;

		// Climbs past collected ancestors and stops at the first uncollected one, or at the root.
		// srcParaStory stays as that ancestor's child on the path, so the children go in just
		// before that branch, in their original order.
		while (firstPara.GetParent() != null)
		{
			srcParaStory = firstPara;
			firstPara = firstPara.GetParent();
			if (!mCopiedParagraphs.Contains(firstPara))
				break;
		}
		int index = firstPara.IndexOf(srcParaStory);

		for (int i = 0; i < srcPara.GetChildCount(); i++)
		{
			firstPara.Insert(index++, srcPara[i]);
		}
	}

	#region INodeVisitor2 Members

	public override void Visit(ShapeGroup p)
	{
		if (ShouldCopyParagraph(p))
			mCopiedParagraphs.Add((DrawingBuilder)p);
	}

	#endregion

	/// <summary>
	/// An empty group with no outline qualifies even when locked. Otherwise locked groups never
	/// qualify, and the rest need no fill, no outline, no non-identity transform and no hidden
	/// flag.
	/// </summary>
	private static bool ShouldCopyParagraph(ShapeGroup para)
	{
		if (para.GetChildCount() == 0 && para.GetOutline() == null)
			return true;

		if (para.IsLocked())
			return false;

		bool hasTransform = para.GetTransform() != null && !para.GetTransform().IsIdentity();

		return para.GetFill() == null && para.GetOutline() == null &&
				!hasTransform &&
			   !para.IsHidden();
	}

}
