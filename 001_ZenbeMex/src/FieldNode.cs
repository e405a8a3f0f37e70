/*
 * Represents one field character (start, separator or end) in a run tree, links it to the other
 * characters of the same field, builds the Field object from them, and rewrites the field's result
 * nodes on update. Two link fields carry all partner references, and their meaning depends on this
 * node's type. Updates evaluate the field, pick a node range by the evaluation's kind, insert the
 * new nodes before that range and then remove it. Page-related values are read by walking up to
 * the laid-out page.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldNode : IndexedItemBase, eno
{
	/// <summary>
	/// Boxed page number last written by a PAGE update; IsPageNumberUnchanged compares it with the
	/// current page to skip rewriting.
	/// </summary>
	private object cachedValue;

	private readonly FieldChar fieldChar;

	/// <summary>
	/// For a start node this is the end node; for separator and end nodes it is the start node.
	/// </summary>
	[ZenbeMex.XAttr.xzi]
	private FieldNode linkedNode;

	/// <summary>
	/// For start and end nodes this is the separator; for a separator it is the end node.
	/// </summary>
	[ZenbeMex.XAttr.xzi]
	private FieldNode separatorLink;

	private string tag;

	/// <summary>
	/// Filled by GetField once the needed partners exist, or directly by SetField.
	/// </summary>
	private Field field;

	internal override int ChildCount => 1;

	internal override IRunCollection GetLinkedNode()
	{
		return linkedNode;
	}

	/// <summary>
	/// Writes only this side, without the back-link upkeep done by the typed setters below.
	/// </summary>
	internal override void SetLinkedNode(IRunCollection node)
	{
		linkedNode = (FieldNode)(object)node;
	}

	/// <summary>
	/// Start maps to kind 2, separator to 1 and end to 3; GetField and UpdateField test these
	/// numbers. Any other node type throws.
	/// </summary>
	internal override mzt GetFieldKind()
	{
		return GetFieldChar().NodeType switch
		{
			NodeType.FieldStart => (mzt)2, 
			NodeType.FieldSeparator => (mzt)1, 
			NodeType.FieldEnd => (mzt)3, 
			_ => throw new InvalidOperationException(StringTable.cgza(1246949699)), 
		};
	}

	internal override string FieldKindName
	{
		get
		{
			return GetFieldChar().NodeType switch
			{
				NodeType.FieldStart => StringTable.cgza(1247211564), 
				NodeType.FieldEnd => StringTable.cgza(1247145217), 
				NodeType.FieldSeparator => StringTable.cgza(1247195644), 
				_ => StringTable.cgza(1247032340), 
			};
		}
	}

	/// <summary>
	/// Hyperlink fields return their own bookmark value. REF, NOTEREF and PAGEREF return a fixed
	/// prefix plus the bookmark name only when InsertHyperlink is set, and every other case returns
	/// null.
	/// </summary>
	string eno.HyperlinkBookmark
	{
		get
		{
			ZenbeMex.Fields.FieldType fieldType = GetFieldType();
			switch (fieldType)
			{
			case ZenbeMex.Fields.FieldType.FieldHyperlink:
				return ((FieldHyperlink)GetField()).ffjy().anqu(false);
			case ZenbeMex.Fields.FieldType.FieldRef:
			{
				FieldRef fieldRef2 = (FieldRef)GetField();
				if (fieldRef2.InsertHyperlink)
				{
					return StringTable.cgza(1247086518) + fieldRef2.BookmarkName;
				}
				break;
			}
			case ZenbeMex.Fields.FieldType.FieldNoteRef:
			{
				FieldNoteRef fieldNoteRef = (FieldNoteRef)GetField();
				if (fieldNoteRef.InsertHyperlink)
				{
					return StringTable.cgza(1247086518) + fieldNoteRef.BookmarkName;
				}
				break;
			}
			case ZenbeMex.Fields.FieldType.FieldPageRef:
			{
				FieldPageRef fieldPageRef = (FieldPageRef)GetField();
				if (fieldPageRef.InsertHyperlink)
				{
					return StringTable.cgza(1247086518) + fieldPageRef.BookmarkName;
				}
				break;
			}
			}
			return null;
		}
	}

	public string GetScreenTip()
	{
		if (GetFieldType() == ZenbeMex.Fields.FieldType.FieldHyperlink)
		{
			return ((FieldHyperlink)GetField()).ScreenTip;
		}
		return null;
	}

	/// <summary>
	/// Non-hyperlink fields yield an empty string here, whereas the bookmark property yields null.
	/// </summary>
	string eno.HyperlinkTarget
	{
		get
		{
			if (GetFieldType() != ZenbeMex.Fields.FieldType.FieldHyperlink)
			{
				return string.Empty;
			}
			return ((FieldHyperlink)GetField()).Target;
		}
	}

	internal FieldNode(FieldChar fieldChar)
		: base(0)
	{
		this.fieldChar = fieldChar;
	}

	[ZenbeMex.XAttr.xyy]
	internal ZenbeMex.Fields.FieldType GetFieldType()
	{
		return GetFieldChar().FieldType;
	}

	internal FieldChar GetFieldChar()
	{
		return fieldChar;
	}

	/// <summary>
	/// Built lazily from the start, optional separator and end characters. When a needed partner
	/// link is still null, null is returned without caching, so a later call can succeed once links
	/// are set. For example, a start node with no end link gives null.
	/// </summary>
	internal Field GetField()
	{
		if (field == null)
		{
			switch (GetFieldKind())
			{
			case (mzt)2:
				if (GetEndNode() == null)
				{
					return null;
				}
				break;
			case (mzt)3:
				if (GetBeginNode() == null)
				{
					return null;
				}
				break;
			case (mzt)1:
				if (GetEndNode() == null || GetBeginNode() == null)
				{
					return null;
				}
				break;
			default:
				return null;
			}
			FieldStart start = (FieldStart)GetBeginNode().fieldChar;
			FieldEnd end = (FieldEnd)GetEndNode().fieldChar;
			FieldSeparator separator = ((GetSeparatorNode() != null) ? ((FieldSeparator)GetSeparatorNode().fieldChar) : null);
			field = bom.aknq(start, separator, end);
		}
		return field;
	}

	internal void SetField(Field value)
	{
		field = value;
	}

	[ZenbeMex.XAttr.xyy]
	internal FieldNode GetBeginNode()
	{
		return fieldChar.NodeType switch
		{
			NodeType.FieldStart => this, 
			NodeType.FieldEnd => linkedNode, 
			NodeType.FieldSeparator => linkedNode, 
			_ => throw new InvalidOperationException(StringTable.cgza(1246949699)), 
		};
	}

	/// <summary>
	/// For a separator, node becomes its start and node's separator link points back. For an end
	/// node, node becomes its start and node's end link points back. The old partner's back-link is
	/// cleared first so pairs stay symmetric; start nodes throw.
	/// </summary>
	internal void SetFollowingNode(FieldNode node)
	{
		switch (fieldChar.NodeType)
		{
		case NodeType.FieldSeparator:
			if (linkedNode != null)
			{
				linkedNode.separatorLink = null;
			}
			linkedNode = node;
			if (linkedNode != null)
			{
				linkedNode.separatorLink = this;
			}
			return;
		case NodeType.FieldEnd:
			if (linkedNode != null)
			{
				linkedNode.linkedNode = null;
			}
			linkedNode = node;
			if (linkedNode != null)
			{
				linkedNode.linkedNode = this;
			}
			return;
		}
		throw new InvalidOperationException(StringTable.cgza(1246949699));
	}

	internal FieldNode GetSeparatorNode()
	{
		return fieldChar.NodeType switch
		{
			NodeType.FieldStart => separatorLink, 
			NodeType.FieldEnd => separatorLink, 
			NodeType.FieldSeparator => this, 
			_ => throw new InvalidOperationException(StringTable.cgza(1246949699)), 
		};
	}

	/// <summary>
	/// On a start node, node becomes the separator and the separator's start link points back. On
	/// an end node, the separator's end link points back.
	/// </summary>
	internal void SetSeparatorLink(FieldNode node)
	{
		switch (fieldChar.NodeType)
		{
		case NodeType.FieldStart:
			if (separatorLink != null)
			{
				separatorLink.linkedNode = null;
			}
			separatorLink = node;
			if (separatorLink != null)
			{
				separatorLink.linkedNode = this;
			}
			break;
		case NodeType.FieldEnd:
			if (separatorLink != null)
			{
				separatorLink.separatorLink = null;
			}
			separatorLink = node;
			if (separatorLink != null)
			{
				separatorLink.separatorLink = this;
			}
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1246949699));
		}
	}

	[ZenbeMex.XAttr.xyy]
	internal FieldNode GetEndNode()
	{
		return fieldChar.NodeType switch
		{
			NodeType.FieldStart => linkedNode, 
			NodeType.FieldSeparator => separatorLink, 
			NodeType.FieldEnd => this, 
			_ => throw new InvalidOperationException(StringTable.cgza(1246949699)), 
		};
	}

	/// <summary>
	/// On a start node, node becomes the end and its start link points back. On a separator, node
	/// becomes the end and its separator link points back.
	/// </summary>
	internal void SetEndLink(FieldNode node)
	{
		switch (fieldChar.NodeType)
		{
		case NodeType.FieldStart:
			if (linkedNode != null)
			{
				linkedNode.linkedNode = null;
			}
			linkedNode = node;
			if (linkedNode != null)
			{
				linkedNode.linkedNode = this;
			}
			break;
		case NodeType.FieldSeparator:
			if (separatorLink != null)
			{
				separatorLink.separatorLink = null;
			}
			separatorLink = node;
			if (separatorLink != null)
			{
				separatorLink.separatorLink = this;
			}
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1246949699));
		}
	}

	/// <summary>
	/// Bit 512 in the base flags marks a start node whose result was already rewritten, so
	/// UpdateField's main path runs once per node while the bit stays set.
	/// </summary>
	private bool IsResultUpdated()
	{
		return this.faqm((ushort)512);
	}

	private void SetResultUpdated(bool value)
	{
		this.faqm((ushort)512, value);
	}

	/// <summary>
	/// Acts only for reason 1 on start nodes. The header/footer PAGE path is checked before the
	/// once-only flag because it reruns whenever the page number changes. The flag is set even when
	/// ShouldInsertResult then returns early.
	/// </summary>
	internal override void UpdateField(cop reason)
	{
		if (reason != (cop)1 || GetFieldKind() != (mzt)2)
		{
			return;
		}
		if (TryUpdatePageInHeaderFooter())
		{
			return;
		}
		if (IsResultUpdated())
		{
			return;
		}
		SetResultUpdated(true);
		if (ShouldInsertResult())
		{
			return;
		}
		// Drop-down form fields get no result when bjus().aspw() holds; otherwise the field's ffcp
		// result replaces the nodes after the end character.
		BarcodeResult result = ((bjus().aspw() && GetFieldType() == ZenbeMex.Fields.FieldType.FieldFormDropDown) ? null : GetField().ffcp());
		if (result != null)
		{
			GetNodesAfterEnd(out var start, out var end);
			ReplaceNodes(start, end, result, true, null);
			azwk().acsi().embt().djvf();
		}
	}

	/// <summary>
	/// Applies only to PAGE fields inside a header/footer with fath() null, no deferred page
	/// number, and a cached number that differs from the current one. Result nodes that span a
	/// section boundary are left alone. On success the current page is cached, so a repeat call on
	/// the same page returns early.
	/// </summary>
	private bool TryUpdatePageInHeaderFooter()
	{
		if (GetField().Type != ZenbeMex.Fields.FieldType.FieldPage)
		{
			return false;
		}
		if (aqhz(uim.HeaderFooter) == null)
		{
			return false;
		}
		if (fath() != null)
		{
			return false;
		}
		if (IsPageNumberDeferred())
		{
			return false;
		}
		if (IsPageNumberUnchanged())
		{
			return false;
		}
		eju appender = new eju(this, acsi().emcc());
		nyq expr = xin.ezuu(acsi(), GetField(), (abh)appender, (CheckState)(-1));
		if (expr == null)
		{
			return false;
		}
		GetResultNodes(out var start, out var end);
		if (end != null && CrossesSections(start, end))
		{
			return false;
		}
		ReplaceNodes(start, end, expr.datf(), GetEndNode().faql(), (lie)appender);
		azwk().acsi().embt().djvf();
		SetCachedValue(dicu().epqt());
		return true;
	}

	/// <summary>
	/// Walks forward from start to end, one node further when ans.adzt holds for end.fkvs, and
	/// returns true as soon as a node's section differs from start's. Running out of nodes counts
	/// as not crossing.
	/// </summary>
	private static bool CrossesSections(IRunCollection start, IRunCollection end)
	{
		fft section = start.fary().dnge();
		if ((object)end.fary().dnge() != (object)section)
		{
			return true;
		}
		IRunCollection last = (ans.adzt(end.fkvs) ? end.farv() : end);
		IRunCollection current = start;
		while ((object)current != (object)last)
		{
			IRunCollection next = current.farv();
			if (next == null)
			{
				return false;
			}
			if ((object)next.fary().dnge() != (object)section)
			{
				return true;
			}
			current = next;
		}
		return false;
	}

	/// <summary>
	/// Example: a cached 3 with current page 3 gives true and the update is skipped; current page 4
	/// gives false.
	/// </summary>
	private bool IsPageNumberUnchanged()
	{
		if (GetFieldType() != ZenbeMex.Fields.FieldType.FieldPage)
		{
			return false;
		}
		if (IsPageNumberDeferred())
		{
			return false;
		}
		int propIdVal = dicu().epqt();
		object obj = GetCachedValue();
		if (obj != null && (int)obj == propIdVal)
		{
			return true;
		}
		return false;
	}

	private bool IsPageWithoutLayout(Field field)
	{
		if (field.Type == ZenbeMex.Fields.FieldType.FieldPage)
		{
			return dicu() == null;
		}
		return false;
	}

	private bool IsPageNumberDeferred()
	{
		return dicu().blbf().dxra().exhd();
	}

	private object GetCachedValue()
	{
		return cachedValue;
	}

	private void SetCachedValue(object value)
	{
		cachedValue = value;
	}

	/// <summary>
	/// When qkd.dpwq recognizes the type, the answer depends on the type alone; otherwise it
	/// depends on the built field.
	/// </summary>
	internal bool ShouldInsertResult()
	{
		if (qkd.dpwq(GetFieldType()))
		{
			return qkd.dpwp(GetFieldType());
		}
		return qkd.dpwh(GetField());
	}

	/// <summary>
	/// The copy shares fieldChar and the same cached Field, but it gets no partner links and no
	/// cached page number.
	/// </summary>
	internal override IRunCollection Clone()
	{
		FieldNode node = new FieldNode(fieldChar);
		node.tag = tag;
		node.field = field;
		exxo(node);
		return node;
	}

	internal void UpdateWithContext(twt pct)
	{
		// Nothing is updated when fieldChar.fhgq() holds. Otherwise fields are updated through an
		// appender bound to pct.
		if (!fieldChar.fhgq())
		{
			eju appender = new eju(this, pct);
			UpdateFieldResult(GetField(), (lie)appender, updateFields: true);
		}
	}

	/// <summary>
	/// The evaluation kind from datg() picks the range. Kind 2 replaces the nodes after the end
	/// character, marked as inserted and with no appender. Kind 0 replaces the result between
	/// separator and end. Kind 1 replaces the whole field from start to end. Other kinds throw.
	/// </summary>
	internal void UpdateFieldResult(Field field, lie appender, bool updateFields)
	{
		if (IsPageWithoutLayout(field))
		{
			return;
		}
		if (IsPageNumberUnchanged())
		{
			return;
		}
		nyq nyq = xin.ezuu(acsi(), field, (abh)appender, updateFields ? ((CheckState)1) : ((CheckState)0));
		if (nyq == null)
		{
			return;
		}
		bool writeBookmark = false;
		lie lie2 = appender;
		IRunCollection start;
		IRunCollection end;
		switch (nyq.datg())
		{
		case (umz)2:
			GetNodesAfterEnd(out start, out end);
			writeBookmark = true;
			lie2 = null;
			break;
		case (umz)0:
			GetResultNodes(out start, out end);
			break;
		case (umz)1:
			start = GetBeginNode();
			end = GetEndNode();
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1246947935));
		}
		// The NUMPAGES in-place path returns early and skips the hub, column and caching work
		// below.
		if (TryUpdateNumPagesInPlace(field, updateFields, nyq, start, end, lie2))
		{
			return;
		}
		if (updateFields)
		{
			MarkHubContent(start, nyq.datf());
			RegisterHub(start);
			InvalidateParentLayout();
		}
		RefreshColumn(start);
		// An end node for which faql() holds also forces the inserted nodes to be marked.
		if (GetEndNode().faql())
		{
			writeBookmark = true;
		}
		ReplaceNodes(start, end, nyq.datf(), writeBookmark, lie2);
		if (updateFields)
		{
			azwk().acsi().embt().djvf();
		}
		// Caching the page number lets IsPageNumberUnchanged skip the next identical update.
		if (GetFieldType() == ZenbeMex.Fields.FieldType.FieldPage)
		{
			SetCachedValue(dicu().epqt());
		}
	}

	/// <summary>
	/// Runs only for NUMPAGES while updating, when acsi().emch() is 1, ffdf() holds and both ends
	/// share one container. On this path bycu(true) and bycu(false) bracket the replacement and its
	/// follow-up calls.
	/// </summary>
	private bool TryUpdateNumPagesInPlace(Field field, bool updateFields, nyq result, IRunCollection fieldStart, IRunCollection fieldEnd, lie appender)
	{
		if (acsi().emch() != (StoryContext.vam)1)
		{
			return false;
		}
		if (field.Type != ZenbeMex.Fields.FieldType.FieldNumPages)
		{
			return false;
		}
		if (!updateFields)
		{
			return false;
		}
		if (!field.ffdf())
		{
			return false;
		}
		Container container = fieldStart.didd();
		if (fieldEnd != null && (object)container != (object)fieldEnd.didd())
		{
			return false;
		}
		container.bycu(true);
		ReplaceNodes(fieldStart, fieldEnd, result.datf(), false, appender);
		azwk().acsi().embt().djvf();
		if (container.bdba(container.bdbs()))
		{
			oku.ddeg(container.bdbp(), container.bdbs());
		}
		bku.ajpb(container);
		container.bycu(false);
		return true;
	}

	private static void RefreshColumn(IRunCollection node)
	{
		tyn column = (tyn)(object)node.aqhz(uim.Column);
		// Nothing happens without a column or when its azwj() is false.
		if (column == null || !column.azwj())
		{
			return;
		}
		if (column.dicn() != null && column.eiwl().cqvn())
		{
			column.dicn().dico();
		}
	}

	private void MarkHubContent(IRunCollection node, BarcodeResult result)
	{
		NodeHub hub = node.didd();
		if (hub != null)
		{
			// Tells vut whether the new content holds shapes, group shapes or office math.
			bool containsBlocks = ContainsBlockNodes(result);
			vut.eqph(hub, containsBlocks);
		}
	}

	private static bool ContainsBlockNodes(BarcodeResult content)
	{
		foreach (Node item in content)
		{
			switch (item.NodeType)
			{
			case NodeType.GroupShape:
			case NodeType.Shape:
			case NodeType.OfficeMath:
				return true;
			}
		}
		return false;
	}

	private static void RegisterHub(IRunCollection node)
	{
		NodeHub hub = node.didd();
		if (hub == null)
		{
			return;
		}
		StoryContext story = hub.acsi();
		if (story != null)
		{
			story.embl(hub);
		}
	}

	private void InvalidateParentLayout()
	{
		NodeHub hub = ozq.dgzn(this);
		if (hub == null)
		{
			return;
		}
		tyn column = (object)hub.aqhs() as tyn;
		if (column == null)
		{
			return;
		}
		epk parent = (object)column.cqvl() as epk;
		// The column's parent has two flags cleared only when baji() is set.
		if (parent != null && parent.baji())
		{
			parent.bair(false);
			parent.azwj(false);
		}
	}

	internal int ComputeValue(twt pct)
	{
		// Returns -1 for field types that have no page-derived value.
		return GetFieldType() switch
		{
			ZenbeMex.Fields.FieldType.FieldPage => GetPageNumber((IRunCollection)this), 
			ZenbeMex.Fields.FieldType.FieldPageRef => GetBookmarkPageNumber(), 
			ZenbeMex.Fields.FieldType.FieldNumPages => GetTotalPageCount(pct), 
			ZenbeMex.Fields.FieldType.FieldSectionPages => CountSectionPages(this), 
			ZenbeMex.Fields.FieldType.FieldSection => GetSectionNumber(this), 
			_ => -1, 
		};
	}

	/// <summary>
	/// start is the first node after the end character. end extends over the consecutive nodes for
	/// which faql() holds and stays null if start fails that test, so nothing is removed and new
	/// nodes only go before start. Throws when the navigator cannot reach the end node or step past
	/// it.
	/// </summary>
	private void GetNodesAfterEnd(out IRunCollection start, out IRunCollection end)
	{
		hcq navigator = azwk().cxiv().bqan();
		if (!navigator.bqaa((lme)GetEndNode()) || !navigator.bqac())
		{
			throw new InvalidOperationException();
		}
		start = (IRunCollection)(object)navigator.bpzz();
		end = null;
		while (((IRunCollection)(object)navigator.bpzz()).faql())
		{
			end = (IRunCollection)(object)navigator.bpzz();
			if (!navigator.bqac())
			{
				throw new InvalidOperationException();
			}
		}
	}

	/// <summary>
	/// start is the node after the separator. When that is the end node, the result is empty and
	/// end is null; otherwise end is the node just before the end character.
	/// </summary>
	private void GetResultNodes(out IRunCollection start, out IRunCollection end)
	{
		hcq navigator = azwk().cxiv().bqan();
		if (!navigator.bqaa((lme)GetSeparatorNode()) || !navigator.bqac())
		{
			throw new InvalidOperationException();
		}
		start = (IRunCollection)(object)navigator.bpzz();
		if ((object)start == (object)GetEndNode())
		{
			end = null;
			return;
		}
		if (!navigator.bqaa((lme)GetEndNode()) || !navigator.bqad())
		{
			throw new InvalidOperationException();
		}
		end = (IRunCollection)(object)navigator.bpzz();
	}

	private IRunCollection ReplaceNodes(IRunCollection start, IRunCollection end, BarcodeResult payload, bool markInserted, lie appender)
	{
		// Insertion uses start as its anchor, so it must run before start..end is removed.
		IRunCollection result = InsertNodes(payload, start, markInserted, appender);
		RemoveNodes(start, end);
		return result;
	}

	private static void RemoveNodes(IRunCollection start, IRunCollection end)
	{
		if (end == null)
		{
			return;
		}
		// A null end means there is nothing to remove.
		pme pme = start.acsi().embt();
		hcq navigator = start.azwk().cxiv().bqan();
		navigator.bpzy((lme)end);
		// The stop node after end is captured before any removal, while end is still attached.
		IRunCollection stop = (navigator.bqac() ? ((IRunCollection)(object)navigator.bpzz()) : null);
		navigator.bpzy((lme)start);
		while ((object)navigator.bpzz() != (object)stop)
		{
			pme.djvg((IRunCollection)(object)navigator.bpzz());
		}
	}

	private IRunCollection InsertNodes(BarcodeResult nodes, IRunCollection before, bool markInserted, lie appender)
	{
		// Returns null and inserts nothing when ansa() or ansn() holds. Otherwise it returns the
		// first inserted node.
		if (nodes.ansa() || nodes.ansn())
		{
			return null;
		}
		RenderContext4 context = new RenderContext4(nodes, before);
		IRunCollection first = null;
		while (context.MoveNext())
		{
			if (markInserted)
			{
				context.Current.bbec().faqm(true);
			}
			if (first == null)
			{
				// The first node goes through the overload taking bbed() and the story; later
				// nodes use the single-argument overload.
				acsi().embt().djvf(context.Current.bbed(), first = context.Current.bbec(), azwk());
			}
			else
			{
				acsi().embt().djvf(context.Current);
			}
			if (appender != null)
			{
				appender.ayrb(context.Current.bbec());
			}
		}
		return first;
	}

	/// <summary>
	/// Example: 5 pages with an adjustment of -1 gives 4.
	/// </summary>
	private int GetTotalPageCount(twt pct)
	{
		return acsi().embm().ydu((bn.bq)0) + GetPageNumberOffset(pct);
	}

	private int GetPageNumberOffset(twt pct)
	{
		// The adjustment is computed once per pct and reused afterwards; eijw() reports whether it
		// is already stored.
		if (!pct.eijw())
		{
			pct.eijp(GetStartingPageAdjustment());
		}
		return pct.eijv();
	}

	/// <summary>
	/// The result is -1 only when fdcr() holds and the first section restarts numbering at 0; every
	/// other case gives 0.
	/// </summary>
	private int GetStartingPageAdjustment()
	{
		Document document = fieldChar.fhfu();
		if (!document.fdcr())
		{
			return 0;
		}
		PageSetup pageSetup = document.FirstSection.PageSetup;
		if (!pageSetup.RestartPageNumbering)
		{
			return 0;
		}
		if (pageSetup.PageStartingNumber != 0)
		{
			return 0;
		}
		return -1;
	}

	/// <summary>
	/// Returns -1 when the bookmark is missing or its location fails farr(). A stale target that
	/// fails fars() or farr() is cleared so the getter resolves it again.
	/// </summary>
	private int GetBookmarkPageNumber()
	{
		FieldPageRef fieldPageRef = (FieldPageRef)GetField();
		FieldLocation location = acsi().emby()[fieldPageRef.BookmarkName];
		if (location == null || !location.farr())
		{
			return -1;
		}
		fieldPageRef.ffpl(location.dqqp());
		IRunCollection target = location.dqqr();
		if (!target.fars() || !target.farr())
		{
			location.dqqr((IRunCollection)null);
			target = location.dqqr();
		}
		return GetPageNumber(target);
	}

	/// <summary>
	/// Walks up the parents until a page is found. Text boxes jump to byim() without a parent step,
	/// and spans first switch to their laid-out node. Returns null when the chain ends.
	/// </summary>
	private static vrg FindPage(DocumentNode2 node)
	{
		while (node != null)
		{
			switch (node.aqhq())
			{
			case uim.Page:
				return (vrg)(object)node;
			case uim.TextBox:
				node = ((ifv)(object)node).byim();
				continue;
			case uim.Span:
				node = FindLaidOutNode((IRunCollection)(object)node);
				break;
			}
			if (node != null)
			{
				node = node.aqhs();
			}
		}
		return null;
	}

	internal static int GetPageNumber(IRunCollection node)
	{
		vrg page = FindPage((DocumentNode2)node);
		if (page != null)
		{
			return page.epqu();
		}
		return -1;
	}

	/// <summary>
	/// Starts at 1 unless the section's first page satisfies bydd(), then adds each following page
	/// in the same section. Example: a counted first page plus two more pages gives 3.
	/// </summary>
	private static int CountSectionPages(IRunCollection node)
	{
		shr section = FindPage((DocumentNode2)node).blbf();
		int num = (!section.dxqs().bydd() ? 1 : 0);
		for (vrg page = section.dxqs().epqg(); page != null && (object)page.bjur() == (object)section; page = page.epqg())
		{
			num++;
		}
		return num;
	}

	/// <summary>
	/// Uses the container's azxa() section, falling back to the page's section. It counts that
	/// section and each one reached through dxqz(), so a section with two before it gives 3.
	/// </summary>
	private static int GetSectionNumber(IRunCollection node)
	{
		node = FindLaidOutNode(node);
		shr section = (object)node.bjur().azxa() as shr;
		if (section == null)
		{
			section = FindPage((DocumentNode2)node).blbf();
		}
		int num = 0;
		while (section != null)
		{
			num++;
			section = section.dxqz();
		}
		return num;
	}

	/// <summary>
	/// A laid-out node is returned as is, or, in an hde story, the abub() of its container's
	/// azxa(). Otherwise it searches backward and then forward for the first node passing farr(),
	/// returning null if there is none.
	/// </summary>
	private static IRunCollection FindLaidOutNode(IRunCollection node)
	{
		if (node.farr())
		{
			if ((object)node.azwk() is hde)
			{
				return ((CloneableBase)(object)node.bjur().azxa()).abub();
			}
			return node;
		}
		hcq navigator = node.azwk().cxiv().bqan();
		if (navigator.bqaa((lme)node))
		{
			while (navigator.bqad())
			{
				node = (IRunCollection)(object)navigator.bpzz();
				if (node.farr())
				{
					return node;
				}
			}
			navigator.bpzy((lme)node);
			while (navigator.bqac())
			{
				node = (IRunCollection)(object)navigator.bpzz();
				if (node.farr())
				{
					return node;
				}
			}
		}
		return null;
	}
}
