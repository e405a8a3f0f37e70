internal sealed partial class NodeRelocator : TreeWalker
{
	/// <summary>
	/// Node that moved content is placed around. The insertion point starts at its previous sibling
	/// and falls back to it whenever that is null. Its kind decides whether split rows, cells or
	/// the first block paragraph climb or merge.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ZenbeMex.Node targetNode;

	/// <summary>
	/// Set only in the constructor. When it is not null, TakeNextNode applies these paragraph
	/// properties to every paragraph copy it produces.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly PropertyMap paragraphProperties;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly INodeMerger merger;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly INodeReplacer replacer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ZenbeMex.DocumentBuilder builder;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly MoveOptions options;

	/// <summary>
	/// Outermost node split by SplitAncestors. Leaving this node in OnLeaveNode clears
	/// splitContainer, which ends split mode.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Node splitRoot;

	/// <summary>
	/// Copy that currently receives appended children during a split. A non-null value is what
	/// IsInsideSplit tests, and OnLeaveNode pops it to its parent level by level.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.CompositeNode splitContainer;

	/// <summary>
	/// Node next to which the next copy is placed. InsertAfterCurrent advances it to each inserted
	/// copy so consecutive copies keep their source order.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Node insertionPoint;

	/// <summary>
	/// Set by HandleBoundary after a paragraph or section boundary. While it is set, PlaceNode
	/// inserts before the point rather than after it, and FindInsertionPoint searches up from
	/// targetNode.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool restartInsertion;

	/// <summary>
	/// Both InsertBreak and InsertPageBreak return early once this is set, so a single relocation
	/// writes at most one break.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool breakInserted;

	/// <summary>
	/// Set only when a page break is written. InsertNode then drops paragraphs that contain nothing
	/// but a break.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool pageBreakInserted;

	/// <summary>
	/// True when MergeParagraphs is requested, the target is inline and the range starts on a
	/// boundary-typed block. OnEnterNode clears it on the first matching block so the merge happens
	/// once.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool mergeFirstParagraph;

	private NodeRelocator(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger, INodeReplacer nodeReplacer, MoveOptions moveOptions)
		: base(range)
	{
		targetNode = target;
		merger = nodeMerger;
		replacer = nodeReplacer;
		options = moveOptions;
		ZenbeMex.Node startNode = range.StartPoint().GetNode();
		// Computed from the original range start before any splitting changes the tree.
		mergeFirstParagraph = MergesParagraphs() && target.GetKind() == NodeKind5.Inline && startNode.GetKind() == NodeKind5.Block && NodeUtils.HasBoundaryType(startNode);
		// Null when the target is the first child of its parent. PlaceNode treats null as "insert
		// before", and the first copy then becomes the point.
		insertionPoint = target.PreviousSibling;
		builder = new ZenbeMex.DocumentBuilder(target.GetDocument());
		// A target with no paragraph ancestor yields a null cast, and GetParagraphProperties then
		// returns an empty map.
		PropertyMap properties = GetParagraphProperties((ZenbeMex.Paragraph)(object)targetNode.GetAncestor(ZenbeMex.NodeType.Paragraph));
		// Keeps the target paragraph's formatting when it carries clearable keys itself, or when
		// every paragraph in the range shares the same non-empty clearable set. Otherwise
		// paragraphProperties stays null and copies keep their own formatting.
		if (properties.ContainsAnyKey(ParagraphFormatData2.ClearableKeys) || HasUniformProperties(range))
		{
			paragraphProperties = properties;
		}
	}

	/// <summary>
	/// Union of the clearable and border keys, built once for the whole class.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly int[] ParagraphKeys = CreateParagraphKeys();

	/// <summary>
	/// Compares the clearable paragraph properties of the paragraphs in the range, with the start
	/// paragraph checked first. It returns false as soon as one paragraph lacks clearable keys or
	/// differs from the previous one. An empty list returns true.
	/// </summary>
	private static bool HasUniformProperties(NodeRange range)
	{
		int index;
		System.Collections.Generic.IList<ZenbeMex.Node> paragraphs;
		PropertyMap previous = null;
		paragraphs = NodeCollector.Collect(range, new ZenbeMex.NodeType[1] { ZenbeMex.NodeType.Paragraph });
		PropertyMap current;
		ZenbeMex.Node startParagraph = range.StartPoint().GetNode().GetAncestor(ZenbeMex.NodeType.Paragraph);
		if (startParagraph != null)
		{
			paragraphs.Insert(0, startParagraph);
		}
		for (index = 0; index < paragraphs.Count; index++)
		{
			ZenbeMex.Node paragraph = paragraphs[index];
			// A final paragraph whose start holds the end point adds no content, so it is skipped.
			// For example, if three paragraphs share an indent and the range ends at the start of
			// the third, only the first two are compared and the method returns true.
			if (index != paragraphs.Count - 1 || !range.EndPoint().GetNode().IsInside(paragraph) || !range.EndPoint().GetNode().IsAtStart())
			{
				current = GetParagraphProperties((ZenbeMex.Paragraph)(object)paragraph);
				if (!current.ContainsAnyKey(ParagraphFormatData2.ClearableKeys))
				{
					return false;
				}
				if (previous != null && !current.EqualsCollection(previous))
				{
					return false;
				}
				previous = current;
			}
		}
		return true;
	}

	/// <summary>
	/// Builds a ParagraphFormatData2 from the paragraph's ParagraphKeys. For each key still missing
	/// afterwards, it reads the effective value and stores it only when it differs from the
	/// default. A null paragraph yields an empty map.
	/// </summary>
	private static PropertyMap GetParagraphProperties(ZenbeMex.Paragraph paragraph)
	{
		ParagraphFormatData2 properties = new ParagraphFormatData2();
		if (paragraph == null)
		{
			return properties;
		}
		paragraph.GetFormatProperties().MoveKeysTo((PropertyMap)(object)properties, ParagraphKeys);
		int[] keys = ParagraphKeys;
		foreach (int key in keys)
		{
			if (!properties.HasKey(key))
			{
				object value = ((ILegacyCollection)paragraph).GetLength(key);
				object defaultValue = ParagraphFormatData2.GetDefaultValue(key);
				if (!value.Equals(defaultValue))
				{
					properties.Put(key, value);
				}
			}
		}
		return properties;
	}

	/// <summary>
	/// Border keys are carried over only when either side already has clearable keys. Clearable
	/// keys are always carried into the target format.
	/// </summary>
	private static void ApplyProperties(PropertyMap properties, ParagraphFormatData2 format)
	{
		if (properties.ContainsAnyKey(ParagraphFormatData2.ClearableKeys) || format.ContainsAnyKey(ParagraphFormatData2.ClearableKeys))
		{
			properties.MoveKeysTo((PropertyMap)(object)format, ParagraphFormatData2.BorderKeys);
		}
		properties.MoveKeysTo((PropertyMap)(object)format, ParagraphFormatData2.ClearableKeys);
	}

	/// <summary>
	/// The shorter overloads pass nulls for the merger and replacer. The four-argument overload
	/// adds the SkipMarkup and KeepFormatting options.
	/// </summary>
	internal static void Move(NodeRange range, ZenbeMex.Node target)
	{
		Move(range, target, null, null);
	}

	internal static void Move(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger)
	{
		Move(range, target, nodeMerger, null);
	}

	internal static void Move(NodeRange range, ZenbeMex.Node target, INodeReplacer nodeReplacer)
	{
		Move(range, target, null, nodeReplacer);
	}

	internal static void Move(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger, INodeReplacer nodeReplacer)
	{
		Move(range, target, nodeMerger, nodeReplacer, MoveOptions.SkipMarkup | MoveOptions.KeepFormatting);
	}

	internal static void Move(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger, INodeReplacer nodeReplacer, MoveOptions moveOptions)
	{
		// An empty range at a boundary moves nothing.
		if (range.AtBoundary())
		{
			return;
		}
		NodeRange effectiveRange = range;
		// An end point sitting at the end of a composite node is normalized on a clone, so the
		// walker ends on a concrete position. In a glossary document the normalization is bounded
		// by the child directly under the building block.
		if (range.EndPoint().GetNode().IsComposite && range.EndPoint().IsAtEnd())
		{
			FieldFormat2 endPoint = range.EndPoint().Clone();
			ZenbeMex.Node limit = null;
			if (range.EndPoint().GetNode().Document is ZenbeMex.BuildingBlocks.GlossaryDocument)
			{
				limit = GetBuildingBlockChild(range.EndPoint().GetNode());
			}
			endPoint.Normalize(limit, true, false, false, false, false);
			effectiveRange = new NodeRange(range.StartPoint(), endPoint);
		}
		// Dispose runs in finally, so the walker is released even when Run throws.
		NodeRelocator relocator = new NodeRelocator(effectiveRange, target, nodeMerger, nodeReplacer, moveOptions);
		try
		{
			relocator.Run();
		}
		finally
		{
			((System.IDisposable)relocator).Dispose();
		}
	}

	/// <summary>
	/// Climbs until the parent is a BuildingBlock and returns that child, which is the node itself
	/// if its parent already is one. It returns null when no BuildingBlock ancestor exists.
	/// </summary>
	private static ZenbeMex.Node GetBuildingBlockChild(ZenbeMex.Node node)
	{
		ZenbeMex.Node current = node;
		while (true)
		{
			if (current.ParentNode == null)
			{
				return null;
			}
			if (current.ParentNode.NodeType == ZenbeMex.NodeType.BuildingBlock)
			{
				break;
			}
			current = current.ParentNode;
		}
		return current;
	}

	internal static NodeRange MoveAndGetRange(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger, IMergeVisitor visitor, bool useFlag)
	{
		// The boolean chooses the field-character check handed to ExportHelper.TrimRange.
		return MoveAndGetRange(range, target, nodeMerger, visitor, useFlag ? FlagTrue.Instance : FieldTypeFilter2.Instance);
	}

	internal static NodeRange MoveAndGetRange(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger, IMergeVisitor visitor, bool useFlag, MoveOptions moveOptions)
	{
		return MoveAndGetRange(range, target, nodeMerger, visitor, useFlag ? FlagTrue.Instance : FieldTypeFilter2.Instance, moveOptions);
	}

	internal static NodeRange MoveAndGetRange(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger, IMergeVisitor visitor, IFieldCharCheck check)
	{
		return MoveAndGetRange(range, target, nodeMerger, visitor, check, MoveOptions.SkipMarkup | MoveOptions.KeepFormatting);
	}

	/// <summary>
	/// Moves the range and returns the span that the moved content now occupies.
	/// </summary>
	internal static NodeRange MoveAndGetRange(NodeRange range, ZenbeMex.Node target, INodeMerger nodeMerger, IMergeVisitor visitor, IFieldCharCheck check, MoveOptions moveOptions)
	{
		// The target's position is captured and normalized before the move. Content is inserted in
		// front of the target, so the span from this start to the target covers the moved nodes.
		FieldFormat2 start = FieldFormat2.FromNode(target);
		start.Normalize(null, false, false, false, false, false);
		// The visitor doubles as the replacer, and afterwards merges the original range with the
		// moved one.
		Move(range, target, nodeMerger, (INodeReplacer)visitor, moveOptions);
		FieldFormat2 end = FieldFormat2.FromNode(target);
		NodeRange movedRange = new NodeRange(start, end);
		if (visitor != null)
		{
			visitor.Merge(range, movedRange);
		}
		return ExportHelper.TrimRange(movedRange, check);
	}

	private void Run()
	{
		// Splitting must come first. It sets splitRoot and splitContainer, which the traversal
		// callbacks use to decide between appending into a split copy and inserting at the
		// insertion point.
		SplitAncestors();
		Traverse();
	}

	/// <summary>
	/// When the range starts inside a table, shape, math or row or cell markup, this copies the
	/// enclosing structure in advance. It walks down from the range's first node toward the start
	/// node until it reaches a splittable node. It then climbs while ShouldClimb asks for it, and
	/// splits every node from there down to, but not including, the start node.
	/// </summary>
	private void SplitAncestors()
	{
		if (!HasSplittableAncestor())
		{
			return;
		}
		ZenbeMex.Node node;
		using (NodeCursor cursor = new NodeCursor(GetRangeSource()))
		{
			node = cursor.FindFirstNode();
		}
		if (node == null)
		{
			return;
		}
		ZenbeMex.Node startNode = GetRangeSource().StartPoint().GetNode();
		while ((object)node != startNode && !IsSplittable(node))
		{
			// Descends one level toward the start node. The range's first node must be an ancestor
			// of the start node for this walk to end.
			node = GetChildOnPath(startNode, node);
		}
		if ((object)node != startNode)
		{
			while (ShouldClimb(node))
			{
				node = node.ParentNode;
			}
			// Each SplitNode call makes its copy the new container, so each deeper copy is
			// appended inside the previous one.
			for (ZenbeMex.Node current = node; (object)current != startNode && CanVisitNode(current); current = GetChildOnPath(startNode, current))
			{
				SplitNode(current);
			}
			splitRoot = node;
		}
	}

	private bool HasSplittableAncestor()
	{
		// The start node itself counts, not only its ancestors.
		for (ZenbeMex.Node node = GetRangeSource().StartPoint().GetNode(); node != null; node = node.ParentNode)
		{
			if (IsSplittable(node))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Tables, shapes and OfficeMath are always splittable. Row- or cell-level markup is splittable
	/// only when it is not boundary-typed.
	/// </summary>
	private static bool IsSplittable(ZenbeMex.Node node)
	{
		switch (node.NodeType)
		{
		default:
			if (NodeUtils.IsRowLevelMarkup(node) || NodeUtils.IsCellLevelMarkup(node))
			{
				return !NodeUtils.HasBoundaryType(node);
			}
			return false;
		case ZenbeMex.NodeType.Table:
		case ZenbeMex.NodeType.Shape:
		case ZenbeMex.NodeType.OfficeMath:
			return true;
		}
	}

	/// <summary>
	/// A row is copied together with its parent unless the target is also a row, and likewise for
	/// cells. Non-standalone math also climbs. So moving a cell next to a paragraph carries its row
	/// and table along.
	/// </summary>
	private bool ShouldClimb(ZenbeMex.Node node)
	{
		if (node.GetKind() == NodeKind5.Row && targetNode.GetKind() != NodeKind5.Row)
		{
			return true;
		}
		if (node.GetKind() == NodeKind5.Cell && targetNode.GetKind() != NodeKind5.Cell)
		{
			return true;
		}
		if (node.NodeType == ZenbeMex.NodeType.OfficeMath && !((ZenbeMex.Math.OfficeMath)(object)node).IsStandalone())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the ancestor of descendant whose parent is ancestor. If ancestor is not above
	/// descendant, the loop runs past the root.
	/// </summary>
	private static ZenbeMex.Node GetChildOnPath(ZenbeMex.Node descendant, ZenbeMex.Node ancestor)
	{
		ZenbeMex.Node current;
		for (current = descendant; (object)current.ParentNode != ancestor; current = current.ParentNode)
		{
		}
		return current;
	}

	/// <summary>
	/// Takes a container copy (isLeaf false) and places it like any other node. The copy then
	/// becomes the container, so the split's later copies are appended inside it.
	/// </summary>
	private void SplitNode(ZenbeMex.Node node)
	{
		ZenbeMex.Node copy = TakeNextNode(node, false);
		HandleBlockStart(node);
		PlaceNode(node, copy);
		splitContainer = (ZenbeMex.CompositeNode)(object)copy;
	}

	private ZenbeMex.Node TakeNextNode(ZenbeMex.Node node, bool isLeaf)
	{
		// The base walker produces the copy. KeepFormatting controls whether source formatting is
		// retained.
		ZenbeMex.Node result = GetNextNodeWithFormat(node, merger, replacer, KeepsFormatting(), isLeaf);
		if (paragraphProperties != null && result != null && result.NodeType == ZenbeMex.NodeType.Paragraph)
		{
			ApplyProperties(paragraphProperties, ((ZenbeMex.Paragraph)(object)result).GetFormatProperties());
		}
		return result;
	}

	/// <summary>
	/// Adds the break or split that a new block needs at the target. Inside a split nothing is
	/// done, because copies go into the split container instead.
	/// </summary>
	private void HandleBlockStart(ZenbeMex.Node node)
	{
		if (IsInsideSplit())
		{
			return;
		}
		switch (node.NodeType)
		{
		case ZenbeMex.NodeType.Section:
			InsertBreak();
			break;
		case ZenbeMex.NodeType.Table:
		case ZenbeMex.NodeType.Paragraph:
		case ZenbeMex.NodeType.StructuredDocumentTag:
			// When the range stays within a single section, the target paragraph is split before
			// the node. Otherwise a break is inserted, but only when the node has children or the
			// target cannot hold children itself.
			if (GetRangeSource().HasSameParentOfType(ZenbeMex.NodeType.Section))
			{
				SplitBefore(node);
			}
			else if (node.GetFirstChildNode() != null || !targetNode.IsComposite)
			{
				InsertBreak();
			}
			break;
		}
	}

	/// <summary>
	/// In split mode, leaving a node moves the insertion point to the finished container and pops
	/// one level. At splitRoot the container becomes null and split mode ends.
	/// </summary>
	protected override void OnLeaveNode()
	{
		if (!ShouldVisitCurrent())
		{
			return;
		}
		if (!IsInsideSplit())
		{
			// With MergeParagraphs set and a boundary-typed end node, leaving that node's last
			// descendant closes the paragraph at the target.
			if (MergesParagraphs() && NodeUtils.HasBoundaryType(GetRangeSource().EndPoint().GetNode()) && (object)GetRangeSource().EndPoint().GetNode().GetLastNode() == (object)GetCurrentNode())
			{
				HandleBoundary(GetCurrentNode());
			}
		}
		else
		{
			insertionPoint = splitContainer;
			splitContainer = (object)GetCurrentNode() != splitRoot ? splitContainer.ParentNode : null;
		}
	}

	protected override void OnEnterNode()
	{
		if (!ShouldVisitCurrent())
		{
			return;
		}
		// The first block of a merge is not copied as a whole. Its direct children go into the
		// inline target one by one, and then the boundary closes it. The flag is cleared first so
		// later blocks copy normally.
		if (ShouldMergeFirstParagraph())
		{
			mergeFirstParagraph = false;
			{
				foreach (ZenbeMex.Node childNode in ((ZenbeMex.CompositeNode)(object)GetCurrentNode()).GetChildNodes(ZenbeMex.NodeType.Any, isDeep: false))
				{
					if (childNode.IsComposite)
					{
						HandleComposite(childNode);
					}
					else
					{
						InsertNode(childNode);
					}
				}
				HandleBoundary(GetCurrentNode());
				return;
			}
		}
		HandleComposite(GetCurrentNode());
	}

	private void HandleComposite(ZenbeMex.Node node)
	{
		HandleBlockStart(node);
		InsertNode(node);
	}

	private bool ShouldMergeFirstParagraph()
	{
		// The merge applies only while the place that receives content, the current point or else
		// the target, is inline.
		ZenbeMex.Node reference = ((insertionPoint != null) ? insertionPoint : targetNode);
		return mergeFirstParagraph && GetCurrentNode().GetKind() == NodeKind5.Block && reference.GetKind() == NodeKind5.Inline;
	}

	/// <summary>
	/// Nodes that are not to be visited are skipped entirely. Splittable nodes, and any node inside
	/// a split, get a container copy. Other nodes mark a boundary.
	/// </summary>
	protected override void OnVisitNode()
	{
		if (!ShouldVisitCurrent())
		{
			SkipCurrent();
		}
		else if (IsInsideSplit() || IsSplittable(GetCurrentNode()))
		{
			SplitNode(GetCurrentNode());
		}
		else
		{
			ZenbeMex.Node startNode = GetRangeSource().StartPoint().GetNode();
			// The first child of a boundary-typed start block being merged is not treated as a
			// boundary, because its content joins the target paragraph.
			if (!MergesParagraphs() || !NodeUtils.HasBoundaryType(startNode) || startNode.GetKind() != NodeKind5.Block || (object)startNode.GetFirstChildNode() != (object)GetCurrentNode())
			{
				HandleBoundary(GetCurrentNode());
			}
		}
	}

	/// <summary>
	/// A paragraph boundary splits the target paragraph. A section boundary inserts a break. In
	/// both cases the point is reset to the target and then adjusted to the current node's kind.
	/// From then on, restartInsertion makes copies go before that point.
	/// </summary>
	private void HandleBoundary(ZenbeMex.Node node)
	{
		switch (node.NodeType)
		{
		case ZenbeMex.NodeType.Paragraph:
			SplitBefore(node);
			insertionPoint = targetNode;
			insertionPoint = GetInsertionTarget();
			restartInsertion = true;
			break;
		case ZenbeMex.NodeType.Section:
			InsertBreak();
			insertionPoint = targetNode;
			insertionPoint = GetInsertionTarget();
			restartInsertion = true;
			break;
		}
	}

	/// <summary>
	/// Leaf nodes arrive here and are copied and placed one by one.
	/// </summary>
	protected override void OnAfterNode()
	{
		InsertNode(GetCurrentNode());
	}

	private void InsertNode(ZenbeMex.Node node)
	{
		// After a page break has been written, a paragraph holding only a break is not copied.
		if (pageBreakInserted && IsBreakParagraph(node))
		{
			return;
		}
		ZenbeMex.Node copy = TakeNextNode(node, true);
		PlaceNode(node, copy);
	}

	protected override bool ShouldProcessNode(ZenbeMex.Node node)
	{
		// Without SkipMarkup no node is reported. With SkipMarkup, only boundary-typed nodes are.
		if ((options & MoveOptions.SkipMarkup) != 0)
		{
			return NodeUtils.HasBoundaryType(node);
		}
		return false;
	}

	/// <summary>
	/// A null copy is ignored. Inside a split the copy is appended to the container. Otherwise it
	/// goes before the point when there is no point yet or a restart is pending, and after the
	/// point in all other cases.
	/// </summary>
	private void PlaceNode(ZenbeMex.Node source, ZenbeMex.Node copy)
	{
		if (copy == null)
		{
			return;
		}
		if (IsInsideSplit())
		{
			AppendToContainer(copy);
		}
		else if (insertionPoint == null || restartInsertion)
		{
			InsertBeforeCurrent(source, copy);
		}
		else
		{
			InsertAfterCurrent(source, copy);
		}
	}

	private void AppendToContainer(ZenbeMex.Node node)
	{
		splitContainer.AppendChild<ZenbeMex.Node>(node);
	}

	private void InsertAfterCurrent(ZenbeMex.Node source, ZenbeMex.Node copy)
	{
		// Each copy becomes the new point, so copies A then B end up as point, A, B.
		insertionPoint = FindInsertionPoint(source);
		insertionPoint = insertionPoint.InsertNextSibling(copy);
	}

	/// <summary>
	/// The point stays put, so successive copies line up in order in front of it. When there was no
	/// point, the first copy becomes the point, and the next copy goes after it unless a restart is
	/// pending.
	/// </summary>
	private void InsertBeforeCurrent(ZenbeMex.Node source, ZenbeMex.Node copy)
	{
		bool isFirst = insertionPoint == null;
		insertionPoint = FindInsertionPoint(source);
		insertionPoint.InsertPreviousSibling(copy);
		if (isFirst)
		{
			insertionPoint = copy;
		}
	}

	/// <summary>
	/// Moving up or down a level outside a split realigns the insertion point to a node of the new
	/// current node's kind.
	/// </summary>
	protected override void OnChangeKind(MoveAction action)
	{
		if (!IsInsideSplit())
		{
			switch (action)
			{
			case MoveAction.Descend:
			case MoveAction.Ascend:
				insertionPoint = GetInsertionTarget();
				break;
			}
		}
	}

	/// <summary>
	/// Used where section breaks are not inserted, namely footnotes and shapes. It optionally opens
	/// a new paragraph before writing the page-break character at the target.
	/// </summary>
	private void InsertPageBreak(bool withParagraph)
	{
		if (breakInserted)
		{
			return;
		}
		builder.MoveTo(targetNode);
		if (withParagraph)
		{
			builder.InsertParagraph();
		}
		builder.Write(ZenbeMex.ControlChar.PageBreak);
		breakInserted = true;
		pageBreakInserted = true;
	}

	private void InsertBreak()
	{
		// A target outside the document body gets no break at all.
		if (targetNode.GetAncestor(ZenbeMex.NodeType.Body) == null)
		{
			return;
		}
		if (targetNode.GetAncestor(ZenbeMex.NodeType.Footnote) != null)
		{
			InsertPageBreak(true);
			return;
		}
		if (targetNode.GetAncestor(ZenbeMex.NodeType.Shape) != null)
		{
			InsertPageBreak(false);
			return;
		}
		if (breakInserted)
		{
			return;
		}
		builder.MoveTo(targetNode);
		// The new section break reuses the section-start type of the section that contains the
		// range end.
		ZenbeMex.Section section = (ZenbeMex.Section)(object)NodeUtils.GetAncestorOrSelf(GetRangeSource().EndPoint().GetNode(), ZenbeMex.NodeType.Section);
		ZenbeMex.SectionStart sectionStart = section.PageSetup.SectionStart;
		builder.InsertSectionBreak(sectionStart);
		// When headers and footers are copied and the range spans two sections, the end section's
		// headers and footers are added to the new section. Clones of the start section's headers
		// and footers are then added to the end section, except those IsEmptyHeaderFooter reports.
		if (CopiesHeadersFooters())
		{
			ZenbeMex.Section section2 = (ZenbeMex.Section)(object)NodeUtils.GetAncestorOrSelf(GetRangeSource().StartPoint().GetNode(), ZenbeMex.NodeType.Section);
			if ((object)section != section2)
			{
				ZenbeMex.HeaderFooter[] headersFooters = section.HeadersFooters.ToArray();
				foreach (ZenbeMex.HeaderFooter node in headersFooters)
				{
					builder.CurrentSection.HeadersFooters.Add(node);
				}
				ZenbeMex.HeaderFooter[] startHeadersFooters = section2.HeadersFooters.ToArray();
				foreach (ZenbeMex.HeaderFooter header in startHeadersFooters)
				{
					if (!IsEmptyHeaderFooter(header))
					{
						section.HeadersFooters.Add((ZenbeMex.Node)header.Clone(isCloneChildren: true));
					}
				}
			}
		}
		// A paragraph target is prepended to the new section's body so that it follows the break.
		if (targetNode.NodeType == ZenbeMex.NodeType.Paragraph)
		{
			builder.CurrentSection.Body.PrependChild<ZenbeMex.Node>(targetNode);
		}
		CompleteBreak();
		// An empty paragraph left at the builder position is removed.
		if (!builder.CurrentParagraph.HasChildNodes)
		{
			builder.CurrentParagraph.Remove();
		}
		breakInserted = true;
	}

	/// <summary>
	/// Returns true only for a header or footer that holds exactly one paragraph, and that
	/// paragraph has no children. A header or footer with no children at all returns false.
	/// </summary>
	private static bool IsEmptyHeaderFooter(ZenbeMex.HeaderFooter headerFooter)
	{
		if (!headerFooter.HasChildNodes)
		{
			return false;
		}
		if (headerFooter.Count != 1)
		{
			return false;
		}
		ZenbeMex.Paragraph firstParagraph = headerFooter.FirstParagraph;
		if (firstParagraph == null)
		{
			return false;
		}
		return !firstParagraph.HasChildNodes;
	}

	private ZenbeMex.Node GetInsertionTarget()
	{
		// Falls back to the range start when the walker has no current node.
		ZenbeMex.Node node = ((GetCurrentNode() != null) ? GetCurrentNode() : GetRangeSource().StartPoint().GetNode());
		return FindInsertionPoint(node);
	}

	/// <summary>
	/// Picks a node of the same kind as node to insert next to. It returns the current point when
	/// the kinds match or a first-paragraph merge is underway. Otherwise it climbs from the point
	/// to a matching ancestor, or descends through last children when none is found. After a
	/// restart it climbs from targetNode instead.
	/// </summary>
	private ZenbeMex.Node FindInsertionPoint(ZenbeMex.Node node)
	{
		if (insertionPoint == null)
		{
			// A null point is replaced by the target, which is why callers can rely on a non-null
			// result.
			insertionPoint = targetNode;
		}
		if (node.GetKind() == insertionPoint.GetKind())
		{
			return insertionPoint;
		}
		if (IsMergeTarget(node))
		{
			return insertionPoint;
		}
		if (!restartInsertion)
		{
			ZenbeMex.Node ancestor = FindAncestorOfKind(node, insertionPoint);
			if (ancestor == null)
			{
				return FindLastOfKind(node, insertionPoint);
			}
			return ancestor;
		}
		return FindAncestorOfKind(node, targetNode);
	}

	private bool IsMergeTarget(ZenbeMex.Node node)
	{
		if (mergeFirstParagraph && node.GetKind() == NodeKind5.Block && NodeUtils.HasBoundaryType(node))
		{
			return insertionPoint.GetKind() == NodeKind5.Inline;
		}
		return false;
	}

	/// <summary>
	/// Climbs through normalized parents until the kinds match. A markup node stops earlier, at the
	/// first level whose parent accepts it as a child. It returns null when the root is passed
	/// without a match.
	/// </summary>
	private static ZenbeMex.Node FindAncestorOfKind(ZenbeMex.Node node, ZenbeMex.Node start)
	{
		while (start != null && start.GetKind() != node.GetKind())
		{
			if (node.GetKind() == NodeKind5.Markup && start.ParentNode.CanInsertChild(node))
			{
				return start;
			}
			start = NodeEnumerator.NormalizeNode(start.ParentNode);
		}
		return start;
	}

	/// <summary>
	/// Descends through the last child of each composite level, normalized by the enumerator, until
	/// the kind matches or a leaf is reached.
	/// </summary>
	private static ZenbeMex.Node FindLastOfKind(ZenbeMex.Node node, ZenbeMex.Node start)
	{
		while (start != null && start.IsComposite && start.GetKind() != node.GetKind())
		{
			start = NodeEnumerator.GetFirstNodeOfContainer(((ZenbeMex.CompositeNode)(object)start).LastChild);
		}
		return start;
	}

	private bool IsInsideSplit()
	{
		return splitContainer != null;
	}

	private static bool IsBreakParagraph(ZenbeMex.Node node)
	{
		if (node.NodeType != ZenbeMex.NodeType.Paragraph)
		{
			return false;
		}
		return ((ZenbeMex.Paragraph)(object)node).IsBreakOnly();
	}

	private bool IsStrict()
	{
		return (options & MoveOptions.Strict) != 0;
	}

	private bool CopiesHeadersFooters()
	{
		return (options & MoveOptions.CopyHeadersFooters) != 0;
	}

	private bool KeepsFormatting()
	{
		return (options & MoveOptions.KeepFormatting) != 0;
	}

	private bool MergesParagraphs()
	{
		return (options & MoveOptions.MergeParagraphs) != 0;
	}

	/// <summary>
	/// Clearable keys come first, then border keys, with both lists used as they are.
	/// </summary>
	private static int[] CreateParagraphKeys()
	{
		IntList keys = new IntList();
		keys.AddRange(ParagraphFormatData2.ClearableKeys);
		keys.AddRange(ParagraphFormatData2.BorderKeys);
		return keys.ToArray();
	}

	private sealed partial class NodeCursor : TreeWalker
	{
		/// <summary>
		/// The cursor is used only to locate the range's first node in SplitAncestors.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ZenbeMex.Node currentNode;

		internal NodeCursor(NodeRange range)
			: base(range)
		{
		}
	}
}
/// <summary>
/// Per-save state shared by the writers. It holds the output stream and options, save-format tests,
/// and shape lists kept per story with their z-order assignments, along with assorted lookup
/// caches.
/// </summary>
internal sealed class SaveContext
{
	internal ZenbeMex.Document SourceDocument;

	internal System.IO.Stream outputStream;

	private readonly string fileName;

	internal ZenbeMex.Saving.SaveOptions saveOptions;

	internal StorageDirectory shapeIndex = new StorageDirectory();

	internal StorageDirectory shapeOrder = new StorageDirectory();

	internal bool includeHeaders;

	internal bool includeFootnotes;

	internal bool includeComments;

	internal readonly ItemMap<int> pageNumbers = new ItemMap<int>();

	internal readonly IndexedList2<bool> boolFlags = new IndexedList2<bool>();

	internal ItemMap<string> stringValues = new ItemMap<string>();

	internal ItemMap<ZenbeMex.Markup.SmartTag> smartTags = new ItemMap<ZenbeMex.Markup.SmartTag>();

	internal IPooledCollection<string> exportedNames;

	internal IndexedList<ZenbeMex.Drawing.ShapeBase> shapeSet = new IndexedList<ZenbeMex.Drawing.ShapeBase>();

	internal UniqueSet<int> intCounters = new UniqueSet<int>();

	internal bool useCompatibility;

	internal bool isExporting;

	internal readonly System.Collections.Generic.IList<ZenbeMex.Drawing.ShapeBase> inlineShapes = new System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase>();

	internal readonly System.Collections.Generic.IList<ZenbeMex.Drawing.ShapeBase> floatingShapes = new System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase>();

	/// <summary>
	/// Eighteen slots, each filled with an empty UniqueSet&lt;int&gt; by the constructor.
	/// </summary>
	internal readonly object[] indexedCaches = new object[18];

	internal readonly UniqueSet<int> sectionIndexes = new UniqueSet<int>();

	internal readonly UniqueSet<int> paragraphIndexes = new UniqueSet<int>();

	private readonly UniqueSet<ZenbeMex.Comment> comments = new UniqueSet<ZenbeMex.Comment>();

	private readonly SeriesIndexMap<ZenbeMex.Drawing.ShapeBase> zOrders = new SeriesIndexMap<ZenbeMex.Drawing.ShapeBase>();

	private readonly System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> mainShapes = new System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase>();

	private readonly System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> headerShapes = new System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase>();

	private readonly System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> footnoteShapes = new System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase>();

	internal UniqueSet<ZenbeMex.Markup.StructuredDocumentTag> sdtCache = new UniqueSet<ZenbeMex.Markup.StructuredDocumentTag>();

	private bool restrictedMode;

	private System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, ZenbeMex.Math.OfficeMath> shapeParentMap;

	internal SaveContext(ZenbeMex.Document document, System.IO.Stream stream, string name, ZenbeMex.Saving.SaveOptions options)
	{
		SourceDocument = document;
		outputStream = stream;
		fileName = name;
		saveOptions = options;
		for (int i = 0; i < indexedCaches.Length; i++)
		{
			indexedCaches[i] = new UniqueSet<int>();
		}
	}

	internal string GetFileName()
	{
		return fileName;
	}

	internal ZenbeMex.SaveFormat GetSaveFormat()
	{
		return saveOptions.SaveFormat;
	}

	/// <summary>
	/// True for Doc, Dot, WordML and Rtf.
	/// </summary>
	internal bool IsLegacyFormat()
	{
		if (!IsBinaryDocFormat() && GetSaveFormat() != ZenbeMex.SaveFormat.WordML)
		{
			return GetSaveFormat() == ZenbeMex.SaveFormat.Rtf;
		}
		return true;
	}

	internal bool HasPendingItems()
	{
		return shapeOrder.Count > 0;
	}

	/// <summary>
	/// Shapes with no assigned z-order report 0.
	/// </summary>
	internal int GetZOrder(ZenbeMex.Drawing.ShapeBase shape)
	{
		int zOrder = zOrders[shape];
		if (SeriesIndexMap<ZenbeMex.Drawing.ShapeBase>.IsUnset(zOrder))
		{
			return 0;
		}
		return zOrder;
	}

	/// <summary>
	/// Shapes whose parent is a GroupShape are not registered. Every other shape joins the list for
	/// its story.
	/// </summary>
	internal void RegisterShape(ZenbeMex.Node node, StoryStateTracker storyState)
	{
		if (node.ParentNode == null || node.ParentNode.NodeType != ZenbeMex.NodeType.GroupShape)
		{
			GetShapeList(storyState).Add((ZenbeMex.Drawing.ShapeBase)(object)node);
		}
	}

	/// <summary>
	/// The footnote state is checked before the header state, so a shape that has both goes to the
	/// footnote list. Shapes with neither go to the main list.
	/// </summary>
	private System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> GetShapeList(StoryStateTracker storyState)
	{
		if (!storyState.HasFootnoteState())
		{
			if (!storyState.HasHeaderState())
			{
				return mainShapes;
			}
			return headerShapes;
		}
		return footnoteShapes;
	}

	/// <summary>
	/// The main story and the combined header and footnote stories are numbered independently. Each
	/// starts its front shapes at 1 and ends its behind-text shapes at -1.
	/// </summary>
	internal void AssignZOrderAll()
	{
		AssignZOrder(mainShapes, 1, -1);
		AssignZOrder(Concat(headerShapes, footnoteShapes), 1, -1);
	}

	/// <summary>
	/// After sorting, floating shapes in front of text are numbered upward from first. Behind-text
	/// floating shapes end exactly at last. Inline shapes get nothing. For example, with first 1
	/// and last -1, sorted shapes F1, B1, F2, B2 get F1=1, F2=2, then B1=-2, B2=-1.
	/// </summary>
	private void AssignZOrder(System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> shapes, int first, int last)
	{
		if (shapes.Count == 0)
		{
			return;
		}
		OrderComparer<ZenbeMex.Drawing.ShapeBase>.SortByOrder(shapes);
		int next = first;
		int behindCount = 0;
		foreach (ZenbeMex.Drawing.ShapeBase shape in shapes)
		{
			if (!shape.IsInline)
			{
				if (!shape.BehindText)
				{
					zOrders[shape] = next++;
				}
				else
				{
					behindCount++;
				}
			}
		}
		// For example, with two behind-text shapes and last -1, numbering starts at -1-2+1 = -2.
		next = last - behindCount + 1;
		foreach (ZenbeMex.Drawing.ShapeBase behindShape in shapes)
		{
			if (!behindShape.IsInline && behindShape.BehindText)
			{
				zOrders[behindShape] = next++;
			}
		}
	}

	/// <summary>
	/// Numbers floating and anchored-inline shapes 0, 1, 2 and so on in sorted order, with no
	/// separate treatment for behind-text shapes.
	/// </summary>
	private void AssignSequentialZOrder(System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> shapes)
	{
		if (shapes.Count == 0)
		{
			return;
		}
		OrderComparer<ZenbeMex.Drawing.ShapeBase>.SortByOrder(shapes);
		int next = 0;
		foreach (ZenbeMex.Drawing.ShapeBase shape in shapes)
		{
			if (!shape.IsInline || shape.IsAnchoredInline())
			{
				zOrders[shape] = next++;
			}
		}
	}

	internal void AssignOrdinals()
	{
		AssignListOrdinals(mainShapes);
		AssignListOrdinals(headerShapes);
		AssignListOrdinals(footnoteShapes);
	}

	/// <summary>
	/// Only floating shapes advance the ordinal. Each stored value comes from the ordinal and from
	/// whether the shape is behind text and not DrawingML.
	/// </summary>
	private void AssignListOrdinals(System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> shapes)
	{
		if (shapes.Count == 0)
		{
			return;
		}
		OrderComparer<ZenbeMex.Drawing.ShapeBase>.SortByOrder(shapes);
		int ordinal = 0;
		foreach (ZenbeMex.Drawing.ShapeBase shape in shapes)
		{
			if (!shape.IsInline)
			{
				zOrders.Add(shape, NumericHelper.ScaleWithOffset(ordinal, shape.BehindText && shape.MarkupLanguage != ZenbeMex.Drawing.ShapeMarkupLanguage.Dml));
				ordinal++;
			}
		}
	}

	/// <summary>
	/// Front shapes in headers and footnotes start at -65536, and their behind-text shapes end at
	/// -65537. For example, two behind-text shapes get -65538 and -65537.
	/// </summary>
	internal void AssignZOrderWithOffsets()
	{
		AssignZOrder(mainShapes, 0, -1);
		AssignZOrder(Concat(headerShapes, footnoteShapes), -65536, -65537);
	}

	internal void AssignFinalZOrder()
	{
		AssignSequentialZOrder(mainShapes);
		AssignSequentialZOrder(Concat(headerShapes, footnoteShapes));
	}

	/// <summary>
	/// OOXML formats use strict order only in the Ecma376 compatibility mode. Other formats use it
	/// when they are legacy formats.
	/// </summary>
	internal bool ShouldUseStrictOrder()
	{
		if (IsOoxmlFormat())
		{
			return GetOoxmlSaveInfo() == CompatMode.Ecma376;
		}
		return IsLegacyFormat();
	}

	internal bool HasComment(ZenbeMex.Comment comment)
	{
		return comments.Contains(comment);
	}

	internal void AddComment(ZenbeMex.Comment comment)
	{
		comments.Add(comment);
	}

	/// <summary>
	/// Builds a new list, so the sort inside AssignZOrder leaves the stored header and footnote
	/// lists in their order.
	/// </summary>
	private static System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> Concat(System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> first, System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> second)
	{
		System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase> result = new System.Collections.Generic.List<ZenbeMex.Drawing.ShapeBase>(first);
		foreach (ZenbeMex.Drawing.ShapeBase shape in second)
		{
			result.Add(shape);
		}
		return result;
	}

	/// <summary>
	/// True for the four Docx-family formats and the four Flat OPC formats.
	/// </summary>
	internal bool IsOoxmlFormat()
	{
		if (!IsDocxFormat())
		{
			return IsFlatOpcFormat();
		}
		return true;
	}

	internal bool IsDocxFormat()
	{
		if (GetSaveFormat() != ZenbeMex.SaveFormat.Docx && GetSaveFormat() != ZenbeMex.SaveFormat.Docm && GetSaveFormat() != ZenbeMex.SaveFormat.Dotx)
		{
			return GetSaveFormat() == ZenbeMex.SaveFormat.Dotm;
		}
		return true;
	}

	internal bool IsFlatOpcFormat()
	{
		if (GetSaveFormat() != ZenbeMex.SaveFormat.FlatOpc && GetSaveFormat() != ZenbeMex.SaveFormat.FlatOpcMacroEnabled && GetSaveFormat() != ZenbeMex.SaveFormat.FlatOpcTemplate)
		{
			return GetSaveFormat() == ZenbeMex.SaveFormat.FlatOpcTemplateMacroEnabled;
		}
		return true;
	}

	internal bool IsBinaryDocFormat()
	{
		if (GetSaveFormat() != ZenbeMex.SaveFormat.Doc)
		{
			return GetSaveFormat() == ZenbeMex.SaveFormat.Dot;
		}
		return true;
	}

	internal CompatMode GetOoxmlSaveInfo()
	{
		// For options that are not OoxmlSaveOptions, the as-cast passes null.
		return ParseState3.GetCompatMode(SourceDocument.GetCompatibilityInfo(), saveOptions as ZenbeMex.Saving.OoxmlSaveOptions);
	}

	internal System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, ZenbeMex.Math.OfficeMath> GetShapeParentMap()
	{
		return shapeParentMap;
	}

	internal void SetShapeParentMap(System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, ZenbeMex.Math.OfficeMath> map)
	{
		shapeParentMap = map;
	}

	internal bool GetRestrictedMode()
	{
		return restrictedMode;
	}

	internal void SetRestrictedMode(bool value)
	{
		restrictedMode = value;
	}
}
/// <summary>
/// Tree node holding a named boolean that it writes through the HTML stream writer when visited.
/// </summary>
internal sealed class NamedBoolOption : TreeNode3
{
	private readonly string name;

	private readonly bool value;

	internal NamedBoolOption(string flagName, bool flagValue)
	{
		name = flagName;
		value = flagValue;
	}

	internal override void Accept(HtmlStreamWriter writer)
	{
		writer.WriteBoolValue(GetFlagName(), value);
	}

	internal string GetFlagName()
	{
		return name;
	}
}
