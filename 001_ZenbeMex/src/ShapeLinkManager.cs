/*
 * Keeps textboxes and their linked-story chains consistent as layout nodes are added to a document
 * store. Adding a node first releases its old state through djvj: section boxes, textbox set
 * membership, page-number field chars and chain links. It then applies the node through djvg for
 * the node's context. Splicing stories registers each new textbox in one of two sets, VML or
 * other, and the two sets are chained by different rules. BreakShapeChains cuts out boxes that
 * have a shape ancestor, and CheckForCycles throws when chains end up nested in each other.
 * Released ids are kept on a stack.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.XAttr;
using System.Collections.Generic;

internal sealed partial class ShapeLinkManager
{
	internal ShapeLinkManager(DocumentStore document)
	{
		this.document = document;
	}
	internal void LinkShapeEntries(IDocumentElement element)
	{
		// The node's own context wins. The story type and owner are used only when the node has
		// none.
		DocumentContext2 context = this.GetStoryContext(element.bbed(), element.bbee(), element.bbef());
		this.LinkStories(element.bbed(), element.bbec(), context);
	}
	internal void LinkStories(LayoutNode11 target, LayoutNode11 node, DocumentContext2 context)
	{
		this.djvg(context).SpliceNode(target, node);
		this.RegisterTextbox(node);
	}
	private void RegisterTextbox(LayoutNode11 node)
	{
		// Only nodes whose fkvs is 25604 go on, and the TextboxNode cast depends on that check.
		if (node.fkvs != 25604)
		{
			return;
		}
		TextboxNode item = (TextboxNode)node;
		Shape shape = item.GetNode() as Shape;
		if (shape == null)
		{
			return;
		}
		// VML textboxes and textboxes of any other markup go into separate sets, because
		// LinkVmlTextboxes and LinkDmlTextboxes chain them by different keys.
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
		{
			this.vmlTextboxes.eidy(item);
			return;
		}
		this.dmlTextboxes.eidy(item);
	}
	internal void AddNode(LayoutNode11 node)
	{
		// The release step runs before the apply step, so state left from an earlier placement is
		// cleared first.
		this.ReleaseNode(node);
		this.djvg(node.azwk()).ApplyNode(node);
	}
	private void ReleaseNode(LayoutNode11 node)
	{
		this.djvj(node);
		this.ResetNoteSection(node);
		ShapeLinkManager.ResetBreakSection(node);
		this.DetachTextbox(node);
	}
	private void ResetNoteSection(LayoutNode11 node)
	{
		// Acts only when the context passes ydt() and the node passes farr(). A footnote resets
		// its own section, and a paragraph formatter whose type passes adzs resets the section
		// reached through fary().azxa().
		if (!node.azwk().ydt() || !node.farr())
		{
			return;
		}
		if (node is FootnoteItem)
		{
			ShapeLinkManager.ResetSectionBoxes(node.cxnf());
			return;
		}
		if (node is ParagraphFormatter && NodeTypes.adzs(node.fkvs))
		{
			ShapeLinkManager.ResetSectionBoxes((SectionLayout)node.fary().azxa());
		}
	}
	private static void ResetBreakSection(LayoutNode11 node)
	{
		// Only a BreakNode that passes both farr() and cxni() resets the boxes of its section.
		if (!(node is BreakNode))
		{
			return;
		}
		if (!node.farr())
		{
			return;
		}
		if (((BreakNode)node).cxni())
		{
			ShapeLinkManager.ResetSectionBoxes(node.cxnf());
		}
	}
	private void DetachTextbox(LayoutNode11 node)
	{
		if (!(node is TextboxNode textbox))
		{
			return;
		}
		// A textbox may sit in either set, and it is taken out of whichever one holds it.
		if (this.vmlTextboxes.eiea(textbox))
		{
			this.vmlTextboxes.eieb(textbox);
		}
		if (this.dmlTextboxes.eiea(textbox))
		{
			this.dmlTextboxes.eieb(textbox);
		}
		// Only page-number fields inside the textbox are removed from the document's embz()
		// collection.
		List<FieldChar> list = ShapeLinkManager.CollectFieldChars(textbox);
		for (int i = 0; i < list.Count; i++)
		{
			this.GetDocument().embz().Remove(list[i]);
		}
		if (textbox.farr())
		{
			ShapeLinkManager.UpdateTableLayout(textbox);
		}
		// A linked textbox drops its layout state and is cut out of its chain, with its neighbours
		// joined directly: in A-B-C, removing B leaves A-C.
		if (textbox.GetNextLinked() != null || textbox.GetPreviousLinked() != null)
		{
			NodeLink link = textbox.EnsureLayoutState(false);
			if (link != null)
			{
				// When bydd() is false, the layout entities pass to a neighbour. With dicl() set
				// they go to byde(), walking forward from byda(). Otherwise they go to bydf(),
				// walking backward from bydc(). In both cases the neighbour's owner is raised as
				// invalidated.
				if (!link.bydd())
				{
					if (link.dicl() != null)
					{
						if (link.byde().bydc() == null)
						{
							link.byde().bydd(link.bydc());
						}
						link.byde().bydb(link.byda());
						for (LayoutEntity entity = link.byda(); entity != null; entity = entity.NextEntity())
						{
							entity.SetParent(link.byde());
						}
						link.dicl().RaiseEvent(NodeKind5.Invalidated);
					}
					else
					{
						if (link.bydf().byda() == null)
						{
							link.bydf().bydb(link.byda());
						}
						link.bydf().bydd(link.bydc());
						for (LayoutEntity entity = link.bydc(); entity != null; entity = entity.PreviousEntity())
						{
							entity.SetParent(link.bydf());
						}
						link.dicn().RaiseEvent(NodeKind5.Invalidated);
					}
					link.azwk().azwj(false);
				}
				link.aqhz();
				// Layout state is cleared only after aqhz() has run on it.
				textbox.SetLayoutState(null);
			}
			// Neighbours are rewired before this box's own links are cleared. Clearing first would
			// lose both references.
			if (textbox.GetPreviousLinked() != null)
			{
				textbox.GetPreviousLinked().SetNextLinked(textbox.GetNextLinked());
			}
			if (textbox.GetNextLinked() != null)
			{
				textbox.GetNextLinked().SetPreviousLinked(textbox.GetPreviousLinked());
			}
			textbox.SetPreviousLinked(null);
			textbox.SetNextLinked(null);
		}
	}
	private static void UpdateTableLayout(LayoutNode11 node)
	{
		TableLayout layout = null;
		// Only page and cell ranges lead to a table layout. Any other range kind, or a missing
		// cell or box, leaves layout null and nothing is refreshed.
		RangeKind kind = ContextLookup.dgzk(node);
		if (kind != RangeKind.Page)
		{
			if (kind == RangeKind.Cell)
			{
				CellNode cell = (CellNode)node.aqhz(DocumentPartKinds.Cell);
				if (cell != null)
				{
					layout = cell.EnsureBorders(false);
				}
			}
		}
		else
		{
			BoxInfo box = node.dicu();
			if (box != null)
			{
				layout = box.epqm(false);
			}
		}
		if (layout != null)
		{
			layout.RefreshNode(node);
		}
	}
	private static List<FieldChar> CollectFieldChars(TextboxNode textbox)
	{
		// A textbox with no child-shape range yields an empty list, never null.
		BlockRange range = textbox.GetChildShapes(false);
		List<FieldChar> list = new List<FieldChar>();
		if (range != null)
		{
			IList<IList<FieldCharElement>> groups = DocumentStore.embl(range);
			for (int i = 0; i < groups.Count; i++)
			{
				IList<FieldCharElement> group = groups[i];
				for (int j = 0; j < group.Count; j++)
				{
					FieldCharElement element = group[j];
					if (FieldRules.IsPageNumberField(element.bvkf()))
					{
						list.Add(element.bvkg());
					}
				}
			}
		}
		return list;
	}
	private void LinkVmlTextboxes()
	{
		// Slots are indexed by shape id. A slot holds either the textbox with that id or, before
		// that box is seen, the int id of an earlier box that names it as next. Example: box 5
		// with next 9, seen first, stores 5 in slot 9. When box 9 arrives it finds 5, links 5 to 9
		// and takes slot 9.
		NodeList2<object> slots = new NodeList2<object>();
		foreach (TextboxNode item in this.vmlTextboxes)
		{
			Shape shape = (Shape)item.GetNode();
			int id = shape.feva();
			object slot = slots[id];
			if (slot is int)
			{
				int index = (int)slot;
				TextboxNode previous = (TextboxNode)slots[index];
				previous.SetNextLinked(item);
				item.SetPreviousLinked(previous);
			}
			// A textbox already in this slot is kept, and a later box with the same id does not
			// replace it.
			if (!(slot is LayoutNode11))
			{
				slots[id] = item;
			}
			slot = slots[shape.fewd()];
			if (slot != null)
			{
				TextboxNode next = (TextboxNode)slot;
				next.SetPreviousLinked(item);
				item.SetNextLinked(next);
			}
			else if (shape.fewd() != 0)
			{
				// A next id of 0 is not recorded as a pending link.
				slots[shape.fewd()] = id;
			}
		}
	}
	private void LinkDmlTextboxes()
	{
		// Chains are keyed by fewp() when it is positive, else by fewq(). Within a chain, a box
		// with positive fewp() is stored under int.MinValue and the others under fewr().
		NodeList2<IndexedList<TextboxNode>> chains = new NodeList2<IndexedList<TextboxNode>>();
		foreach (TextboxNode item in this.dmlTextboxes)
		{
			Shape shape = (Shape)item.GetNode();
			if (shape.fews())
			{
				int key = (shape.fewp() > 0) ? shape.fewp() : shape.fewq();
				if (!chains.abdu(key))
				{
					chains.abdr(key, new IndexedList<TextboxNode>());
				}
				chains[key][(shape.fewp() > 0) ? int.MinValue : shape.fewr()] = item;
			}
		}
		foreach (IndexedList<TextboxNode> chain in chains.abeh())
		{
			if (chain.afbu() <= 1)
			{
				continue;
			}
			// Neighbouring entries, in the order afbm returns them, are linked both ways. A chain
			// of one entry gets no links.
			for (int j = 0; j < chain.afbu() - 1; j++)
			{
				TextboxNode current = chain.afbm(j);
				TextboxNode next = chain.afbm(j + 1);
				current.SetNextLinked(next);
				next.SetPreviousLinked(current);
			}
		}
	}
	/// <summary>
	/// Cuts every textbox that has a shape ancestor out of its chain, then checks the remaining
	/// chains for cycles.
	/// </summary>
	private static void BreakShapeChains(UniqueSet<TextboxNode> textboxes)
	{
		UniqueSet<TextboxNode> roots = new UniqueSet<TextboxNode>();
		// Roots are gathered into a set first, so each chain is walked once however many of its
		// boxes are linked.
		foreach (TextboxNode current in textboxes)
		{
			if (current.ApplyMarkupIfLinked())
			{
				roots.eidy(current.GetRootLinked());
			}
		}
		foreach (TextboxNode root in roots)
		{
			TextboxNode textbox = root;
			while (textbox != null)
			{
				// Example: in A-B-C where B has a shape ancestor, B loses both links and A-C
				// remains, and the walk continues at C. A qualifying last box is simply detached
				// from its previous box, which ends the walk.
				if (textbox.HasShapeAncestor() && (textbox.GetPreviousLinked() != null || textbox.GetNextLinked() != null))
				{
					if (textbox.GetNextLinked() != null)
					{
						TextboxNode removed = textbox;
						textbox = textbox.GetNextLinked();
						// The next box is joined to the removed box's previous box, if it has one,
						// and the removed box loses both links.
						textbox.SetPreviousLinked(removed.GetPreviousLinked());
						removed.SetPreviousLinked(null);
						removed.SetNextLinked(null);
						if (textbox.GetPreviousLinked() != null)
						{
							textbox.GetPreviousLinked().SetNextLinked(textbox);
						}
					}
					else
					{
						textbox.GetPreviousLinked().SetNextLinked(null);
						textbox.SetPreviousLinked(null);
						textbox = null;
					}
				}
				else
				{
					textbox = textbox.GetNextLinked();
				}
			}
		}
		ShapeLinkManager.CheckForCycles((System.Collections.Generic.IEnumerable<TextboxNode>)textboxes);
	}
	private static void CheckForCycles(IEnumerable<TextboxNode> textboxes)
	{
		// Chains get ids 1, 2, 3 and so on, in the order their first linked box is met, and every
		// box of a chain maps to that id.
		int chainId = 1;
		Dictionary<TextboxNode, int> chainIds = new Dictionary<TextboxNode, int>();
		foreach (TextboxNode current in textboxes)
		{
			if (current.ApplyMarkupIfLinked() && !chainIds.ContainsKey(current))
			{
				for (TextboxNode textbox = current.GetRootLinked(); textbox != null; textbox = textbox.GetNextLinked())
				{
					chainIds.Add(textbox, chainId);
				}
				chainId++;
			}
		}
		Dictionary<int, IndexList> nested = new Dictionary<int, IndexList>();
		foreach (KeyValuePair<TextboxNode, int> pair in chainIds)
		{
			chainId = pair.Value;
			// A chain whose box sits in a block range owned by a Shape records, under its own id,
			// the id of the chain that holds the owning textbox bbsz().
			BlockRange range = pair.Key.azwk() as BlockRange;
			if (range != null && range.bbsz().GetNode() is Shape)
			{
				IndexList children;
				if (nested.ContainsKey(chainId))
				{
					children = nested[chainId];
				}
				else
				{
					children = new IndexList();
					nested.Add(chainId, children);
				}
				int ownerId = chainIds[range.bbsz()];
				if (!children.djhv(ownerId))
				{
					children.djhr(ownerId);
				}
			}
		}
		// Repeats until no set grows, folding each child chain's set into its parent's. If a set
		// ever contains its own chain id, an exception is thrown. Example: 1 holds 2 and 2 holds
		// 1; folding 2's set into 1's adds 1, and the loop throws.
		bool changed = true;
		while (changed)
		{
			changed = false;
			foreach (KeyValuePair<int, IndexList> pair in nested)
			{
				chainId = pair.Key;
				IndexList children = pair.Value;
				foreach (int childId in children.djia())
				{
					if (nested.ContainsKey(childId))
					{
						int countBefore = children.djhx();
						foreach (int grandchildId in nested[childId].djia())
						{
							if (!children.djhv(grandchildId))
							{
								children.djhr(grandchildId);
							}
						}
						if (children.djhv(chainId))
						{
							throw new System.Exception(StringTable.cgza(1246951929));
						}
						changed |= (countBefore < children.djhx());
					}
				}
			}
		}
	}
	internal void ResetStories(BoxInfo box)
	{
		// After djvf, the box goes to cxir on the main text context. MarkStoryVisible then runs
		// for the footnote, endnote and comment contexts.
		this.djvf();
		this.GetDocument().embm().cxir(box);
		this.MarkStoryVisible(ZenbeMex.StoryType.Footnotes);
		this.MarkStoryVisible(ZenbeMex.StoryType.Endnotes);
		this.MarkStoryVisible(ZenbeMex.StoryType.Comments);
	}
	internal SlotStack GetIdGenerator()
	{
		return this.idStack;
	}
	internal void ReleaseId(int id)
	{
		this.idStack.Push(id);
	}
	/// <summary>
	/// Pops only the top entry; it does not clear the stack.
	/// </summary>
	internal void ResetIds()
	{
		this.idStack.Pop();
	}
	internal DocumentStore GetDocument()
	{
		return this.document;
	}
	private void MarkStoryVisible(ZenbeMex.StoryType storyType)
	{
		// A null context is skipped.
		DocumentContext2 context = this.GetDocument().embl(storyType, false);
		if (context != null)
		{
			context.azwj(true);
		}
	}
	private bool HasEditors()
	{
		return this.editors != null;
	}
	private DocumentContext2 GetStoryContext(LayoutNode11 node, ZenbeMex.StoryType storyType, LayoutNode11 owner)
	{
		// When neither the node nor its context is present, the story type decides. Fixed stories
		// come from the document. Textbox, header and footer stories come from the owner, which
		// ArgumentGuard checks first. Separator and notice stories come from emcd(). Any other
		// type throws.
		if (node != null && node.azwk() != null)
		{
			return node.azwk();
		}
		switch (storyType)
		{
			case ZenbeMex.StoryType.MainText:
				return this.GetDocument().embm();
			case ZenbeMex.StoryType.Comments:
				return this.GetDocument().embp();
			case ZenbeMex.StoryType.Footnotes:
				return this.GetDocument().embn();
			case ZenbeMex.StoryType.Endnotes:
				return this.GetDocument().embo();
			case ZenbeMex.StoryType.Textbox:
				ArgumentGuard.byjl(owner, StringTable.cgza(1247103616));
				return owner.dltc(true);
			case ZenbeMex.StoryType.EvenPagesHeader:
			case ZenbeMex.StoryType.PrimaryHeader:
			case ZenbeMex.StoryType.EvenPagesFooter:
			case ZenbeMex.StoryType.PrimaryFooter:
			case ZenbeMex.StoryType.FirstPageHeader:
			case ZenbeMex.StoryType.FirstPageFooter:
				ArgumentGuard.byjl(owner, StringTable.cgza(1247103616));
				return owner.cgcu().ehcr(this.GetDocument(), storyType, true);
			case ZenbeMex.StoryType.FootnoteSeparator:
			case ZenbeMex.StoryType.FootnoteContinuationSeparator:
			case ZenbeMex.StoryType.FootnoteContinuationNotice:
			case ZenbeMex.StoryType.EndnoteSeparator:
			case ZenbeMex.StoryType.EndnoteContinuationSeparator:
			case ZenbeMex.StoryType.EndnoteContinuationNotice:
				return this.GetDocument().emcd()[storyType];
			default:
				throw new System.InvalidOperationException(StringTable.cgza(1246951894));
		}
	}
	private static void RelinkListNodes(ListInfo listInfo)
	{
		// Starts at the list's first node and collects nodes forward. It stops when bqad() fails
		// or when the next node's type passes adzn, and that node is not included.
		NodeCursor2 cursor = listInfo.dqkt().cxiv().bqan();
		cursor.bpzy((IVersionedValue)((ContainerNode4)listInfo.ebrj()).dngd());
		List<IVersionedValue> nodes = new List<IVersionedValue>();
		do
		{
			nodes.Add(cursor.bpzz());
		}
		while (cursor.bqad() && !NodeTypes.adzn(((LayoutNode11)cursor.bpzz()).fkvs));
		ShapeLinkManager manager = listInfo.acsi().embt();
		// The collected nodes are re-added last to first through the manager of the list's store.
		for (int i = nodes.Count - 1; i >= 0; i--)
		{
			manager.AddNode((LayoutNode11)nodes[i]);
		}
	}
	private static void ResetSectionBoxes(SectionLayout section)
	{
		BoxInfo box = section.dxqs();
		while (box != null)
		{
			// Walks boxes from dxqs() and clears those that belong to this section. It stops at
			// the first box that belongs to dxqy().
			if (box.blbf() == section)
			{
				box.epqf(null);
				box.epqm(null);
			}
			else if (box.blbf() == section.dxqy())
			{
				break;
			}
			box = box.epqg();
		}
	}
	[xzi]
	private DocumentStore document;
	private Dictionary<DocumentContext2, NodeTreeEditor> editors;
	private readonly SlotStack idStack = new SlotStack();
	/// <summary>
	/// Textboxes waiting to be chained: VML boxes here, boxes of any other markup in dmlTextboxes.
	/// </summary>
	private readonly UniqueSet<TextboxNode> vmlTextboxes = new UniqueSet<TextboxNode>();
	private readonly UniqueSet<TextboxNode> dmlTextboxes = new UniqueSet<TextboxNode>();
}
