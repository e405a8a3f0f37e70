/*
 * Returns the plain text of one table-of-contents entry, counted from zero, by walking the whole
 * document with a visitor. The visitor skips everything before the wanted entry. It collects that
 * entry's paragraph and any following non-TOC paragraphs and tables, then stops the walk at the
 * next TOC paragraph.
 */
using System;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TocItemTextExtractor
{
	private sealed class TocItemVisitor : PlainTextVisitor
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int targetIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int currentIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool skipping;

		public TocItemVisitor(int index)
		{
			targetIndex = index;
			// Starting at -1 makes the first TOC paragraph index 0. Skipping starts true, so
			// content before any TOC entry is left out.
			currentIndex = -1;
			skipping = true;
		}

		public override VisitorAction VisitParagraphStart(Paragraph paragraph)
		{
			if (DocumentLoader2.GetTocLevel(paragraph) > -1)
			{
				currentIndex++;
				if (currentIndex < targetIndex)
				{
					skipping = true;
					return VisitorAction.SkipThisNode;
				}
				if (currentIndex > targetIndex)
				{
					// The TOC paragraph after the target ends the whole walk, not just this node.
					return VisitorAction.Stop;
				}
				skipping = false;
			}
			if (skipping)
			{
				return VisitorAction.SkipThisNode;
			}
			return base.VisitParagraphStart(paragraph);
		}

		public override VisitorAction VisitTableStart(Table table)
		{
			if (!skipping)
			{
				return base.VisitTableStart(table);
			}
			return VisitorAction.SkipThisNode;
		}
	}

	private readonly Document document;

	public TocItemTextExtractor(Document document)
	{
		if (document == null)
		{
			throw new ArgumentNullException("document");
		}
		this.document = document;
	}

	public string GetTocItemText(int tocItemIndex)
	{
		if (tocItemIndex < 0)
		{
			throw new ArgumentOutOfRangeException("tocItemIndex");
		}
		TocItemVisitor visitor = new TocItemVisitor(tocItemIndex);
		document.Accept(visitor);
		return visitor.GetText();
	}
}
