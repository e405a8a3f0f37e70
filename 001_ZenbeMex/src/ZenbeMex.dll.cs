/*
 * Walks a document tree one character at a time, giving each run its text, each paragraph a break
 * after its content and most other nodes a single placeholder character. It can leave out header
 * and footer stories and field results. It can also be limited to a table region, where it visits
 * the region's ranges one after another across its rows and calls a callback when the region is
 * done. Nested splitter classes cut the current run at the cursor's offset so callers get a node
 * boundary there. If a split moves the current character into the new run, the splitters move the
 * cursor with it.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Tables;
using System;
using System.Drawing;

internal sealed class DocumentTextCursor : fM, VL
{
	private readonly Document document;

	private readonly lab navigator;

	private readonly bool includeHeadersFooters;

	private readonly bool skipFieldResults;

	/// <summary>
	/// A single character that any node other than a paragraph or run contributes, unless wva.n
	/// reports it should contribute nothing.
	/// </summary>
	private static readonly string ObjectPlaceholderText = '\uffff'.ToString();

	/// <summary>
	/// True from a field separator until its matching field end, and only when field results are
	/// skipped; nestedFieldDepth counts field starts inside that result so their ends do not close
	/// the outer field.
	/// </summary>
	private bool inFieldResult;

	private int nestedFieldDepth;

	/// <summary>
	/// The composite whose children are being walked; when currentNode equals it, the walk is
	/// leaving that composite.
	/// </summary>
	private Node currentContainer;

	private Node currentNode;

	private string currentText;

	/// <summary>
	/// Index into currentText; it is -1 right after SetCurrent, so the next advance reads index 0.
	/// </summary>
	private int charIndex;

	private bool finished;

	/// <summary>
	/// The region fields are set together in fM1RId and cleared together in MoveToNextRange; a
	/// non-null tableRegion means region mode.
	/// </summary>
	private qO tableRegion;

	private Node pendingStartNode;

	private Row firstRow;

	private Row lastRow;

	private int rangeIndex;

	private dM regionCallback;

	internal DocumentTextCursor(Document document, lab navigator, bool includeHeadersFooters, bool skipFieldResults)
	{
		this.document = document;
		this.navigator = navigator;
		this.includeHeadersFooters = includeHeadersFooters;
		this.skipFieldResults = skipFieldResults;
	}

	/// <summary>
	/// Returns null unless the current node can be split; otherwise the splitter makes the current
	/// character start a run.
	/// </summary>
	ZL fM.fM1RIa()
	{
		if (!CanSplitAtCurrentRun())
		{
			return null;
		}
		return new RunStartSplitter(this, null);
	}

	/// <summary>
	/// Same check, but the split falls after the current character so that it ends a run.
	/// </summary>
	ZL fM.fM1RIb()
	{
		if (!CanSplitAtCurrentRun())
		{
			return null;
		}
		return new RunEndSplitter(this);
	}

	ZL fM.fM1RIc(object a)
	{
		if (a == null)
		{
			CheckState();
		}
		return new NodeEndSplitter(this, (Node)a);
	}

	/// <summary>
	/// Starts region mode. The walk begins at the start node if its Ccb.c value is no more than the
	/// first range's e() or the region's f() and g() are equal. Otherwise it begins at the first
	/// cell of the row after f(), and the start node is held in pendingStartNode for
	/// MoveToNextRange. The final advance puts the cursor on its first character.
	/// </summary>
	void fM.fM1RId(qO region, object startNode, dM callback)
	{
		tableRegion = region;
		rangeIndex = 0;
		regionCallback = callback;
		Table table = (Table)region.j();
		Node node = (Node)startNode;
		Cell cell = (Cell)node.GetAncestor(NodeType.Cell);
		int x = Ccb.c(cell);
		WL ranges = region.e();
		if (x <= ranges[0].e() || region.f() == region.g())
		{
			currentNode = node;
			pendingStartNode = null;
		}
		else
		{
			currentNode = table.Rows[region.f() + 1].FirstCell;
			pendingStartNode = node;
		}
		firstRow = table.Rows[region.f()];
		lastRow = table.Rows[region.g()];
		currentContainer = currentNode.ParentNode;
		finished = false;
		SetCurrent(currentNode);
		((VL)this).VL1RIa();
	}

	private bool CanSplitAtCurrentRun()
	{
		CheckState();
		NodeType nodeType = currentNode.NodeType;
		// Only a Run can pass this test; Hab.a then decides.
		if (nodeType != NodeType.Paragraph && nodeType == NodeType.Run)
		{
			return Hab.a(currentNode);
		}
		return false;
	}

	private void CheckState()
	{
	}

	/// <summary>
	/// Moves to the next character, skipping empty texts and, when enabled, whole field results.
	/// For example, a run "ab" is read at indexes 0 and 1, and the next call moves to another node.
	/// Once the tree is used up, finished stays true and every later call returns false.
	/// </summary>
	bool VL.VL1RIa()
	{
		if (finished)
		{
			return false;
		}
		if (currentNode == null)
		{
			SetCurrent(document);
		}
		while (charIndex + 1 >= currentText.Length || (skipFieldResults && inFieldResult))
		{
			if (!MoveToNextNode())
			{
				finished = true;
				return false;
			}
			UpdateFieldState();
		}
		charIndex++;
		return true;
	}

	/// <summary>
	/// Example: start A, separator A (in result, depth 0), start B (depth 1), end B (depth 0), end
	/// A (result over). The separator B is ignored because the cursor is already in a result.
	/// </summary>
	private void UpdateFieldState()
	{
		if (!skipFieldResults)
		{
			return;
		}
		switch (currentNode.NodeType)
		{
		case NodeType.FieldStart:
			if (inFieldResult)
			{
				nestedFieldDepth++;
			}
			break;
		case NodeType.FieldSeparator:
			if (!inFieldResult)
			{
				inFieldResult = true;
				nestedFieldDepth = 0;
			}
			break;
		case NodeType.FieldEnd:
			if (inFieldResult)
			{
				if (nestedFieldDepth != 0)
				{
					nestedFieldDepth--;
					break;
				}
				inFieldResult = false;
			}
			break;
		}
	}

	/// <summary>
	/// Depth-first step with separate enter and leave visits for composites. An unentered composite
	/// becomes the container, and the walk goes to its first child or, if it has none, straight to
	/// its leave visit. On leaving, navigator.d may give a jump target; otherwise a range end in
	/// region mode hands control to the region logic; otherwise the walk takes the next sibling or
	/// the parent's leave visit. It returns false only at the root.
	/// </summary>
	private bool MoveToNextNode()
	{
		if (currentNode.IsComposite)
		{
			if (currentNode == currentContainer)
			{
				Node node = navigator.d(currentNode);
				if (node != null)
				{
					currentContainer = node.ParentNode;
					return MoveTo(node);
				}
				if (IsAtRangeEnd())
				{
					AdvanceInTableRegion();
					return true;
				}
				// The container is popped, and the code below looks for the next sibling of the
				// composite just left.
				currentContainer = currentContainer.ParentNode;
			}
			else
			{
				currentContainer = currentNode;
				CompositeNode compositeNode = (CompositeNode)currentNode;
				if (compositeNode.HasChildNodes)
				{
					return MoveTo(GetFirstChild(compositeNode));
				}
				return MoveTo(compositeNode, asAfterNode: true);
			}
		}
		// If lab.j returns a node, the walk continues as if that node were current.
		Node node2 = lab.j(currentNode);
		if (node2 != null)
		{
			currentNode = node2;
			currentContainer = node2.ParentNode;
		}
		Node node3 = GetNextSibling(currentNode);
		if (node3 != null)
		{
			node3 = AdjustForTableRegion(node3);
			return MoveTo(node3);
		}
		node3 = currentNode.ParentNode;
		return node3 != null && MoveTo(node3, asAfterNode: true);
	}

	/// <summary>
	/// If the next sibling is the current range's g() node, the walk jumps to a cell found from the
	/// next row onward, keeping the sibling when none is found.
	/// </summary>
	private Node AdjustForTableRegion(Node node)
	{
		if (!IsInTableRegion() || CurrentRange().g() != node)
		{
			return node;
		}
		Row nextRow = ((Cell)node).ParentRow.NextRow;
		Node cell = FindCellInRows(nextRow);
		if (cell != null)
		{
			return cell;
		}
		return node;
	}

	/// <summary>
	/// Ends the range at its g() node. In the last row it jumps to g() if there is one. Otherwise
	/// it continues in the next row that yields a cell, or goes to the next range.
	/// </summary>
	private void AdvanceInTableRegion()
	{
		if (currentNode == CurrentRange().g())
		{
			MoveToNextRange();
			return;
		}
		if (IsInLastRow())
		{
			if (CurrentRange().g() != null)
			{
				MoveToCell((Cell)CurrentRange().g());
			}
			else
			{
				MoveToNextRange();
			}
			return;
		}
		Row nextRow = ((Row)currentNode.GetAncestor(NodeType.Row)).NextRow;
		Cell cell = FindCellInRows(nextRow);
		if (cell != null)
		{
			MoveToCell(cell);
		}
		else
		{
			MoveToNextRange();
		}
	}

	/// <summary>
	/// Each further range starts again from firstRow. The pending start node replaces the found
	/// cell once, when its L check passes. After the last range, the callback runs and the cursor
	/// is set to lastRow's leave visit, so the walk carries on after the region.
	/// </summary>
	private void MoveToNextRange()
	{
		rangeIndex++;
		if (rangeIndex < tableRegion.e().WL1RIb())
		{
			Node cell = FindCellInRows(firstRow);
			if (cell != null && pendingStartNode != null && pendingStartNode.L(cell))
			{
				cell = pendingStartNode;
				pendingStartNode = null;
			}
			if (cell != null)
			{
				MoveToCell(cell);
				return;
			}
		}
		regionCallback.dM1RIa();
		currentContainer = lastRow;
		SetCurrent(lastRow, asAfterNode: true);
		tableRegion = null;
		firstRow = null;
		lastRow = null;
		rangeIndex = 0;
		regionCallback = null;
	}

	/// <summary>
	/// Scans downward from row to lastRow inclusive and returns the first cell Ccb.e gives for the
	/// current range's d().
	/// </summary>
	private Cell FindCellInRows(Row row)
	{
		while (true)
		{
			Cell cell = Ccb.e(row, CurrentRange().d());
			if (cell != null)
			{
				return cell;
			}
			if (row == lastRow)
			{
				return null;
			}
			row = row.NextRow;
		}
	}

	/// <summary>
	/// Without headers and footers, a section is entered straight at its Body.
	/// </summary>
	private Node GetFirstChild(CompositeNode node)
	{
		if (!includeHeadersFooters && node.NodeType == NodeType.Section)
		{
			return ((Section)node).Body;
		}
		return node.FirstChild;
	}

	private Node GetNextSibling(Node node)
	{
		if (!includeHeadersFooters && node.NodeType == NodeType.Body && node.ParentNode.FirstChild != node)
		{
			return node.ParentNode.FirstChild;
		}
		// Without headers and footers, a Body sibling is stepped over.
		Node sibling = node.NextSibling;
		if (!includeHeadersFooters && sibling != null && sibling.NodeType == NodeType.Body)
		{
			sibling = sibling.NextSibling;
		}
		return sibling;
	}

	private bool MoveTo(Node node, bool asAfterNode = false)
	{
		SetCurrent(node, asAfterNode);
		return true;
	}

	private void SetCurrent(Node node, bool asAfterNode = false)
	{
		currentNode = node;
		currentText = GetNodeText(node, asAfterNode);
		charIndex = -1;
	}

	/// <summary>
	/// Setting the parent as container makes the next step enter the cell rather than leave it.
	/// </summary>
	private void MoveToCell(Node node)
	{
		SetCurrent(node);
		currentContainer = node.ParentNode;
	}

	/// <summary>
	/// A paragraph gives nothing when entered and a break when left, so its break follows its
	/// content.
	/// </summary>
	private static string GetNodeText(Node node, bool asAfterNode)
	{
		switch (node.NodeType)
		{
		case NodeType.Paragraph:
			if (!asAfterNode)
			{
				return string.Empty;
			}
			return ControlChar.ParagraphBreak;
		case NodeType.Run:
			return node.GetText();
		}
		if (wva.n(node))
		{
			return string.Empty;
		}
		return ObjectPlaceholderText;
	}

	bool fM.fM1RIe()
	{
		CheckState();
		return Hab.b(currentNode);
	}

	bool fM.fM1RIf()
	{
		CheckState();
		return Hab.c(currentNode) != null;
	}

	bool fM.fM1RIl()
	{
		CheckState();
		return lab.u(currentNode);
	}

	bool fM.fM1RIm()
	{
		CheckState();
		return lab.v(currentNode);
	}

	bool fM.fM1RIh()
	{
		CheckState();
		return lab.r(currentNode) != null;
	}

	bool fM.fM1RIg()
	{
		CheckState();
		return lab.s(currentNode) != null;
	}

	bool fM.fM1RIi()
	{
		CheckState();
		return lab.t(currentNode) != null;
	}

	bool fM.fM1RIj()
	{
		CheckState();
		ChartSeries chartSeries = lab.t(currentNode);
		return chartSeries != null && chartSeries.ga();
	}

	bool fM.fM1RIk()
	{
		CheckState();
		ChartSeries chartSeries = lab.t(currentNode);
		return chartSeries != null && chartSeries.ha();
	}

	string fM.fM1RIn()
	{
		CheckState();
		W0 w = lab.r(currentNode);
		if (w == null)
		{
			return null;
		}
		return w.v();
	}

	/// <summary>
	/// -1 when lab.k gives no node.
	/// </summary>
	int fM.fM1RIo()
	{
		CheckState();
		Node node = lab.k(currentNode);
		if (node == null)
		{
			return -1;
		}
		return Gab.e((Shape)node);
	}

	/// <summary>
	/// -1 when there is no chart series.
	/// </summary>
	int fM.fM1RIp()
	{
		CheckState();
		ChartSeries chartSeries = lab.t(currentNode);
		if (chartSeries == null)
		{
			return -1;
		}
		Node shapeNode = lab.k(currentNode);
		return Gab.d((Shape)shapeNode, chartSeries);
	}

	object fM.fM1RIq()
	{
		CheckState();
		return lab.k(currentNode);
	}

	/// <summary>
	/// Characters that VO.u accepts become a straight double quote, and those that VO.w accepts
	/// become a hyphen. This needs a successful advance first.
	/// </summary>
	char VL.VL1RIb()
	{
		CheckState();
		char c = currentText[charIndex];
		if (VO.u(c))
		{
			return '"';
		}
		if (VO.w(c))
		{
			return '-';
		}
		return c;
	}

	private bool IsInTableRegion()
	{
		return tableRegion != null;
	}

	/// <summary>
	/// The cast relies on Hab.k passing. A cell ends the range if it is last in its row or if its
	/// span ends at the range's e(): for example, Ccb.c 2 and Ccb.b 3 give 2+3-1 = 4.
	/// </summary>
	private bool IsAtRangeEnd()
	{
		if (!IsInTableRegion() || !Hab.k(currentNode, RegionTable()))
		{
			return false;
		}
		Cell cell = (Cell)currentNode;
		if (cell.NextCell == null)
		{
			return true;
		}
		int num = Ccb.c(cell) + Ccb.b(cell) - 1;
		return CurrentRange().e() == num;
	}

	private bool IsInLastRow()
	{
		if (!IsInTableRegion() || !Hab.k(currentNode, RegionTable()))
		{
			return false;
		}
		return ((Cell)currentNode).ParentRow == lastRow;
	}

	private EJ CurrentRange()
	{
		return tableRegion.e()[rangeIndex];
	}

	private Table RegionTable()
	{
		return firstRow.ParentTable;
	}

	/// <summary>
	/// Captures a run, its paragraph and an offset when built; ZL1RIc does the split later.
	/// </summary>
	private abstract class RunSplitterBase : ZL
	{
		private readonly DocumentTextCursor owner;

		protected Run CurrentRun { get; set; }

		protected Paragraph CurrentParagraph { get; set; }

		protected int Offset { get; set; }

		protected abstract bool NeedsSplit { get; }

		protected abstract int SplitIndex { get; }

		protected virtual bool RequiresRun
		{
			get { return true; }
		}

		protected abstract void OnSplit(Run newRun);

		protected RunSplitterBase(DocumentTextCursor owner, Node node)
		{
			Node start = node != null ? node : owner.currentNode;
			if (start.NodeType == NodeType.Run)
			{
				CurrentRun = (Run)start;
				CurrentParagraph = (Paragraph)CurrentRun.ParentNode;
			}
			this.owner = owner;
			Offset = node != null ? node.yqnu5w7h4u738xd5mgd378cvp6bv5ld41RIE() : owner.charIndex;
		}

		rO ZL.ZL1RIa()
		{
			rO format = new rO();
			format.o(GetAlignment());
			format.m(CurrentRun.Font.Color);
			format.g(CurrentRun.Font.Name);
			format.i((float)CurrentRun.Font.Size);
			format.k(CurrentRun.Font.z());
			return format;
		}

		/// <summary>
		/// Any alignment other than left, center or right maps to justify.
		/// </summary>
		private Pw GetAlignment()
		{
			switch (CurrentRun.ParentParagraph.K().U())
			{
			case ParagraphAlignment.Left:
				return Pw.Left;
			case ParagraphAlignment.Center:
				return Pw.Center;
			case ParagraphAlignment.Right:
				return Pw.Right;
			default:
				return Pw.Justify;
			}
		}

		/// <summary>
		/// The fill color is set only when shape.ed().L71RIE() equals default; the size comes from
		/// BoundsInPoints.
		/// </summary>
		hM ZL.ZL1RIb()
		{
			Shape shape = (Shape)Hab.c(CurrentRun);
			hM shapeInfo = new hM();
			if (shape.ed().L71RIE() == default)
			{
				shapeInfo.i(shape.FillColor);
			}
			RectangleF bounds = shape.BoundsInPoints;
			shapeInfo.f(bounds.Height);
			shapeInfo.g(bounds.Width);
			return shapeInfo;
		}

		/// <summary>
		/// Moves past runs the offset overshoots, subtracting their lengths. For example, offset 5
		/// over "abc" then "defg" lands at 2 in "defg". If the runs run out, it returns the
		/// paragraph.
		/// </summary>
		object ZL.ZL1RIc()
		{
			if (!RequiresRun && CurrentRun == null)
			{
				return CurrentParagraph;
			}
			while (Offset >= CurrentRun.Text.Length)
			{
				Offset -= CurrentRun.Text.Length;
				CurrentRun = (Run)CurrentRun.NextSibling;
				if (CurrentRun == null)
				{
					return CurrentParagraph;
				}
			}
			if (!NeedsSplit)
			{
				return CurrentRun;
			}
			Run newRun = (Run)CurrentRun.Clone(false);
			CurrentParagraph.InsertAfter(newRun, CurrentRun);
			newRun.Text = CurrentRun.Text.Substring(SplitIndex);
			CurrentRun.Text = CurrentRun.Text.Substring(0, SplitIndex);
			// Moves the cursor with a moved character: "hello" split at 2 with charIndex 3 becomes
			// "llo" with charIndex 1.
			if (owner.currentNode == CurrentRun && owner.charIndex >= SplitIndex)
			{
				owner.currentNode = newRun;
				owner.currentText = newRun.Text;
				owner.charIndex -= CurrentRun.Text.Length;
			}
			OnSplit(newRun);
			return CurrentRun;
		}
	}

	private class RunStartSplitter : RunSplitterBase
	{
		internal RunStartSplitter(DocumentTextCursor owner, Node node)
			: base(owner, node)
		{
		}

		/// <summary>
		/// The result is the second part, which starts at the offset: offset 2 in "hello" gives
		/// "he" and "llo", and "llo" is returned.
		/// </summary>
		protected override void OnSplit(Run newRun)
		{
			CurrentRun = newRun;
			Offset = 0;
		}

		protected override bool NeedsSplit
		{
			get { return Offset != 0; }
		}

		protected override int SplitIndex
		{
			get { return Offset; }
		}
	}

	/// <summary>
	/// For a paragraph, cell, or table target, the paragraph is set and no run is needed, so ZL1RIc
	/// returns that paragraph; any other non-run type throws.
	/// </summary>
	private sealed class NodeEndSplitter : RunStartSplitter
	{
		internal NodeEndSplitter(DocumentTextCursor owner, Node node)
			: base(owner, node)
		{
			Node target = node != null ? node : owner.currentNode;
			switch (target.NodeType)
			{
			case NodeType.Run:
				return;
			case NodeType.Paragraph:
				CurrentParagraph = (Paragraph)target;
				return;
			case NodeType.Cell:
				CurrentParagraph = ((Cell)target).LastParagraph;
				return;
			case NodeType.Table:
				CurrentParagraph = (Paragraph)target.l();
				return;
			default:
				throw new InvalidOperationException();
			}
		}

		protected override bool RequiresRun
		{
			get { return false; }
		}
	}

	/// <summary>
	/// Splits after the offset and returns the first part: offset 1 in "hello" gives "he". There is
	/// no split when the offset is already the last index.
	/// </summary>
	private sealed class RunEndSplitter : RunSplitterBase
	{
		internal RunEndSplitter(DocumentTextCursor owner)
			: base(owner, null)
		{
		}

		protected override void OnSplit(Run newRun)
		{
			Offset = CurrentRun.Text.Length - 1;
		}

		protected override bool NeedsSplit
		{
			get { return Offset != CurrentRun.Text.Length - 1; }
		}

		protected override int SplitIndex
		{
			get { return Offset + 1; }
		}
	}
}
