/*
 * Represents one field character (start, separator or end) as a layout entity and rebuilds the
 * field's displayed result during layout. The three markers of a field point at each other through
 * firstLink and secondLink, and what each slot holds depends on the marker's node type.
 * GetBeginMarker, GetSeparatorMarker and GetEndMarker read those slots, and GetField builds and
 * caches a Field from them. UpdateFieldResult and SetHint ask FieldBuilder2 for new result nodes
 * and pick the entity range to replace; ReplaceResult then inserts the new nodes before detaching
 * the old ones. PAGE fields cache the page index they last rendered, so an unchanged page skips
 * the rebuild.
 */
using System;
using System.Runtime.CompilerServices;
using Field = ZenbeMex.Fields.Field;
using FieldType = ZenbeMex.Fields.FieldType;
#nullable disable

internal sealed class FieldMarker : IndexedValue, INamedItem2
{
  /// <summary>
  /// Boxed page index last rendered by a PAGE field result. It is null until first set, and
  /// IsPageNumberUnchanged compares against it to skip rebuilds.
  /// </summary>
  private object cachedPageNumber;
  private readonly ZenbeMex.Fields.FieldChar fieldChar;
  /// <summary>
  /// For a start marker this holds the end marker; for a separator or end it holds the begin
  /// marker. GetLinkedEntity and SetLinkedEntity also use this slot.
  /// </summary>
  [ZenbeMex.XAttr.LinkAttribute]
  private FieldMarker firstLink;
  /// <summary>
  /// For a start or end marker this holds the separator marker; for a separator it holds the end
  /// marker.
  /// </summary>
  [ZenbeMex.XAttr.LinkAttribute]
  private FieldMarker secondLink;
  private string tag;
  /// <summary>
  /// Field built lazily by GetField from the linked markers. Clone shares it, and SetCachedField
  /// replaces it.
  /// </summary>
  private Field field;

  internal FieldMarker(ZenbeMex.Fields.FieldChar fieldChar) : base(0) => this.fieldChar = fieldChar;

  internal override int CharCount => 1;

  [SpecialName]
  internal override LayoutEntity GetLinkedEntity() => (LayoutEntity) this.firstLink;

  [SpecialName]
  internal override void SetLinkedEntity(LayoutEntity entity) => this.firstLink = (FieldMarker) entity;

  [SpecialName]
  internal override FieldState GetDirection()
  {
    switch (this.GetFieldChar().NodeType)
    {
      case ZenbeMex.NodeType.FieldStart:
        return FieldState.Start;
      case ZenbeMex.NodeType.FieldSeparator:
        return FieldState.Separator;
      case ZenbeMex.NodeType.FieldEnd:
        return FieldState.End;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
    }
  }

  internal override string Text
  {
    get
    {
      switch (this.GetFieldChar().NodeType)
      {
        case ZenbeMex.NodeType.FieldStart:
          return StringTable2.Lookup(-2076716280);
        case ZenbeMex.NodeType.FieldEnd:
          return StringTable2.Lookup(-2076913842);
        case ZenbeMex.NodeType.FieldSeparator:
          return StringTable2.Lookup(-2076729817);
        default:
          return StringTable2.Lookup(-2076895500);
      }
    }
  }

  /// <summary>
  /// SetHint sets this so the final-hint rebuild of a start marker runs only once; it is stored as
  /// a bit of the base flags.
  /// </summary>
  private bool IsProcessed() => this.TestFlag((ushort) 512);

  private void SetProcessed(bool value) => this.SetFlag((ushort) 512, value);

  /// <summary>
  /// Acts only on the final hint for a start marker that TryUpdateHeaderPageField did not already
  /// handle. The processed flag is set before ShouldRecalculate is checked, so a field skipped
  /// there is not looked at again either. Otherwise the new result is inserted, flagged, after the
  /// end marker, replacing any flagged run already there.
  /// </summary>
  internal override void SetHint(Alignment2 hint)
  {
    if (hint != Alignment2.Final || this.GetDirection() != FieldState.Start || (this.TryUpdateHeaderPageField() || this.IsProcessed()))
      return;
    this.SetProcessed(true);
    if (this.ShouldRecalculate())
      return;
    // When deju().djne() holds, a dropdown form field gets no range, so nothing is inserted.
    NodeRange range = this.deju().djne() && this.GetFieldType() == FieldType.FieldFormDropDown ? (NodeRange) null : this.GetField().fevt();
    if (range == null)
      return;
    LayoutEntity first;
    LayoutEntity last;
    this.GetRangeAfterEnd(out first, out last);
    this.ReplaceResult(first, last, range, true, (cmk) null);
    this.aqxa().aqwz().elbs().ejrz();
  }

  /// <summary>
  /// Rebuilds a PAGE field in a header or footer in place. It does so only when the field is not
  /// nested in another field, its page number is not locked and its page index differs from the
  /// cached one. It returns false, letting SetHint continue, when the builder gives nothing or the
  /// old result spans paragraphs.
  /// </summary>
  private bool TryUpdateHeaderPageField()
  {
    if (this.GetField().Type != FieldType.FieldPage || this.FindAncestor(LayoutElementKinds.HeaderFooter) == null || this.GetEnclosingField() != null || this.IsPageNumberLocked() || this.IsPageNumberUnchanged())
      return false;
    qpm context = new qpm(this, this.aqwz().elcb());
    ContextPair2 result = FieldBuilder2.cjma(this.aqwz(), this.GetField(), (efb) context, TriState.Default);
    if (result == null)
      return false;
    LayoutEntity first;
    LayoutEntity last;
    this.GetResultRange(out first, out last);
    // last is null when the result is empty, and then there is nothing to span.
    if (last != null && FieldMarker.CrossesParagraphs(first, last))
      return false;
    this.ReplaceResult(first, last, result.GetFirst(), this.GetEndMarker().IsFlagged(), (cmk) context);
    this.aqxa().aqwz().elbs().ejrz();
    // Caching the index here makes the next call on the same page return early through
    // IsPageNumberUnchanged.
    this.SetCachedPageNumber((object) this.AsPage().PageIndex());
    return true;
  }

  /// <summary>
  /// Compares the dynu() objects of the block owners and returns true when last's differs from
  /// first's. Otherwise it steps back from first through GetPrev, returning true at the first
  /// entity whose owner differs and false when the chain ends or reaches stop. stop is last's
  /// predecessor when awqs accepts last's kind.
  /// </summary>
  private static bool CrossesParagraphs(LayoutEntity first, LayoutEntity last)
  {
    ParagraphFormat3 format = first.GetBlockOwner().dynu();
    if (last.GetBlockOwner().dynu() != format)
      return true;
    for (LayoutEntity stop = CharWidths.awqs(last.EntityKind) ? last.GetPrev() : last, current = first; current != stop; current = current.GetPrev())
    {
      LayoutEntity previous = current.GetPrev();
      if (previous == null)
        return false;
      if (previous.GetBlockOwner().dynu() != format)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Returns false for non-PAGE or locked fields, so this check never skips them. Returns true only
  /// when a page index was cached and equals the current one, e.g. cached 4 and the field is now on
  /// index 4.
  /// </summary>
  private bool IsPageNumberUnchanged()
  {
    if (this.GetFieldType() != FieldType.FieldPage || this.IsPageNumberLocked())
      return false;
    int pageIndex = this.AsPage().PageIndex();
    object cached = this.GetCachedPageNumber();
    return cached != null && (int) cached == pageIndex;
  }

  private bool IsPageFieldWithoutPage(Field currentField) => currentField.Type == FieldType.FieldPage && this.AsPage() == null;

  private bool IsPageNumberLocked() => this.AsPage().GetMarker().cbrc().cmje();

  private object GetCachedPageNumber() => this.cachedPageNumber;

  private void SetCachedPageNumber(object value) => this.cachedPageNumber = value;

  /// <summary>
  /// Unknown field types defer to FieldTypes.ShouldKeepField; known types give true only when
  /// IsSetOrAskField accepts them. SetHint returns early when this is true.
  /// </summary>
  internal bool ShouldRecalculate() => !FieldTypes.IsKnownFieldType(this.GetFieldType()) ? FieldTypes.ShouldKeepField(this.GetField()) : FieldTypes.IsSetOrAskField(this.GetFieldType());

  /// <summary>
  /// The links and the cached page number are not copied, so the clone starts unlinked with no page
  /// cache while sharing the cached Field.
  /// </summary>
  internal override LayoutEntity Clone()
  {
    FieldMarker clone = new FieldMarker(this.fieldChar);
    clone.tag = this.tag;
    clone.field = this.field;
    this.CopyTo((LayoutEntity) clone);
    return clone;
  }

  /// <summary>
  /// Does nothing when fgzw() holds on the field character; otherwise runs a full update with a new
  /// qpm context.
  /// </summary>
  internal void UpdateField(gxe document)
  {
    if (this.fieldChar.fgzw())
      return;
    qpm context = new qpm(this, document);
    this.UpdateFieldResult(this.GetField(), (cmk) context, true);
  }

  /// <summary>
  /// Asks FieldBuilder2 for new result nodes, uses the second part of its answer to choose which
  /// entities to replace, and swaps them in. isUpdating selects the builder mode and turns on the
  /// line, table and document follow-up steps.
  /// </summary>
  internal void UpdateFieldResult(
    Field currentField,
    cmk context,
    bool isUpdating)
  {
    if (this.IsPageFieldWithoutPage(currentField) || this.IsPageNumberUnchanged())
      return;
    TriState mode = isUpdating ? TriState.True : TriState.False;
    ContextPair2 result = FieldBuilder2.cjma(this.aqwz(), currentField, (efb) context, mode);
    if (result == null)
      return;
    bool flagged = false;
    cmk resultContext = context;
    LayoutEntity first;
    LayoutEntity last;
    switch (result.GetSecond())
    {
      // The new nodes go after the end marker, flagged, replacing the flagged run there. The
      // context is dropped, so it is not told about them.
      case umi.AfterEnd:
        this.GetRangeAfterEnd(out first, out last);
        flagged = true;
        resultContext = (cmk) null;
        break;
      case umi.Result:
        this.GetResultRange(out first, out last);
        break;
      // In this case the markers themselves are part of the replaced range.
      case umi.WholeField:
        first = (LayoutEntity) this.GetBeginMarker();
        last = (LayoutEntity) this.GetEndMarker();
        break;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076977292));
    }
    // When this handles the change, the normal path below is skipped entirely.
    if (this.TryUpdateNumPagesInLine(currentField, isUpdating, result, first, last, resultContext))
      return;
    if (isUpdating)
    {
      this.UpdateComplexContentFlag(first, result.GetFirst());
      FieldMarker.NotifyLineChanged(first);
      this.ResetTableCellState();
    }
    FieldMarker.RefreshColumn(first);
    // A flagged end marker forces the inserted nodes to be flagged in every branch, not only
    // AfterEnd.
    if (this.GetEndMarker().IsFlagged())
      flagged = true;
    this.ReplaceResult(first, last, result.GetFirst(), flagged, resultContext);
    if (isUpdating)
      this.aqxa().aqwz().elbs().ejrz();
    // Only PAGE fields cache the page index, which lets IsPageNumberUnchanged skip the next
    // identical update.
    if (this.GetFieldType() != FieldType.FieldPage)
      return;
    this.SetCachedPageNumber((object) this.AsPage().PageIndex());
  }

  /// <summary>
  /// Shortcut for NUMPAGES in incremental mode during an update when fewj() holds on the field, and
  /// only if the old result lies on one line. The replacement and the cell alignment are wrapped in
  /// ezil(true) and ezil(false) on that line. It returns true when it has done the work.
  /// </summary>
  private bool TryUpdateNumPagesInLine(
    Field currentField,
    bool isUpdating,
    ContextPair2 result,
    LayoutEntity first,
    LayoutEntity last,
    cmk context)
  {
    if (this.aqwz().elcg() != Document4.uyx.Incremental || currentField.Type != FieldType.FieldNumPages || !isUpdating || !currentField.fewj())
      return false;
    LayoutNode2 line = first.GetLine();
    if (last != null && line != last.GetLine())
      return false;
    line.ezil(true);
    this.ReplaceResult(first, last, result.GetFirst(), false, context);
    this.aqxa().aqwz().elbs().ejrz();
    if (line.dhep(line.dhfg()))
      rxf.dvci(line.dhfd(), line.dhfg());
    LineSpacingLayout.AlignCellsToRow(line);
    line.ezil(false);
    return true;
  }

  /// <summary>
  /// Refreshes the column's next link only when the column passes aqwy() and its previous column
  /// passes ahvd(). Entities outside a column are ignored.
  /// </summary>
  private static void RefreshColumn(LayoutEntity entity)
  {
    LayoutColumn column = (LayoutColumn) entity.FindAncestor(LayoutElementKinds.Column);
    if (column == null || !column.aqwy())
      return;
    if (column.NextLink() != null && column.PreviousColumn().ahvd())
      column.NextLink().Refresh();
  }

  /// <summary>
  /// Sets the line's state from whether the new nodes include a shape, group shape or OfficeMath;
  /// entities with no line are skipped.
  /// </summary>
  private void UpdateComplexContentFlag(LayoutEntity entity, NodeRange range)
  {
    StyledNode line = entity.GetLine();
    if (line == null)
      return;
    bool hasComplexContent = FieldMarker.ContainsComplexNodes(range);
    LayoutHelper.cvnz(line, hasComplexContent);
  }

  /// <summary>
  /// Stops at the first matching node; an empty range gives false.
  /// </summary>
  private static bool ContainsComplexNodes(NodeRange range)
  {
    foreach (ZenbeMex.Node node in range)
    {
      switch (node.NodeType)
      {
        case ZenbeMex.NodeType.GroupShape:
        case ZenbeMex.NodeType.Shape:
        case ZenbeMex.NodeType.OfficeMath:
          return true;
        default:
          continue;
      }
    }
    return false;
  }

  private static void NotifyLineChanged(LayoutEntity entity)
  {
    StyledNode line = entity.GetLine();
    if (line == null)
      return;
    Document4 document = line.aqwz();
    if (document == null)
      return;
    document.elbk(line);
  }

  /// <summary>
  /// Clears dobz and aqwy on the paragraph from ahvb() of the column holding the last row, but only
  /// when that paragraph passes docq(). If any of these pieces is missing, the method returns
  /// without changes.
  /// </summary>
  private void ResetTableCellState()
  {
    StyledNode row = TableHelper2.GetLastRow(this);
    if (row == null)
      return;
    if (!(row.GetContainer() is LayoutColumn column))
      return;
    if (column.ahvb() is ParagraphNode3 paragraph && paragraph.docq())
    {
      paragraph.dobz(false);
      paragraph.aqwy(false);
    }
  }

  /// <summary>
  /// A start marker returns itself; a separator or end returns firstLink, which may be null while
  /// unlinked. Any other node type throws.
  /// </summary>
  [ZenbeMex.XAttr.DisplayNameAttribute]
  internal FieldMarker GetBeginMarker()
  {
    switch (this.fieldChar.NodeType)
    {
      case ZenbeMex.NodeType.FieldStart:
        return this;
      case ZenbeMex.NodeType.FieldEnd:
      case ZenbeMex.NodeType.FieldSeparator:
        return this.firstLink;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
    }
  }

  /// <summary>
  /// Makes marker the begin marker of this separator or end. this.firstLink points at it, and
  /// marker points back through secondLink for a separator or firstLink for an end. The old
  /// partner's back-link is cleared first, and a null marker just unlinks.
  /// </summary>
  internal void LinkEnd(FieldMarker marker)
  {
    switch (this.fieldChar.NodeType)
    {
      case ZenbeMex.NodeType.FieldSeparator:
        if (this.firstLink != null)
          this.firstLink.secondLink = (FieldMarker) null;
        this.firstLink = marker;
        if (this.firstLink == null)
          break;
        this.firstLink.secondLink = this;
        break;
      case ZenbeMex.NodeType.FieldEnd:
        if (this.firstLink != null)
          this.firstLink.firstLink = (FieldMarker) null;
        this.firstLink = marker;
        if (this.firstLink == null)
          break;
        this.firstLink.firstLink = this;
        break;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
    }
  }

  /// <summary>
  /// A start or end reads secondLink; a separator returns itself.
  /// </summary>
  internal FieldMarker GetSeparatorMarker()
  {
    switch (this.fieldChar.NodeType)
    {
      case ZenbeMex.NodeType.FieldStart:
      case ZenbeMex.NodeType.FieldEnd:
        return this.secondLink;
      case ZenbeMex.NodeType.FieldSeparator:
        return this;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
    }
  }

  /// <summary>
  /// Sets the separator of a start or end and writes the back-link into the separator: firstLink
  /// when linked from a start, secondLink when linked from an end. The old separator's link is
  /// cleared first, and null unlinks.
  /// </summary>
  internal void LinkSeparator(FieldMarker marker)
  {
    switch (this.fieldChar.NodeType)
    {
      case ZenbeMex.NodeType.FieldStart:
        if (this.secondLink != null)
          this.secondLink.firstLink = (FieldMarker) null;
        this.secondLink = marker;
        if (this.secondLink == null)
          break;
        this.secondLink.firstLink = this;
        break;
      case ZenbeMex.NodeType.FieldEnd:
        if (this.secondLink != null)
          this.secondLink.secondLink = (FieldMarker) null;
        this.secondLink = marker;
        if (this.secondLink == null)
          break;
        this.secondLink.secondLink = this;
        break;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
    }
  }

  /// <summary>
  /// A start reads firstLink, a separator reads secondLink, and an end returns itself.
  /// </summary>
  [ZenbeMex.XAttr.DisplayNameAttribute]
  internal FieldMarker GetEndMarker()
  {
    switch (this.fieldChar.NodeType)
    {
      case ZenbeMex.NodeType.FieldStart:
        return this.firstLink;
      case ZenbeMex.NodeType.FieldSeparator:
        return this.secondLink;
      case ZenbeMex.NodeType.FieldEnd:
        return this;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
    }
  }

  /// <summary>
  /// Sets the end marker of a start (through both firstLink slots) or of a separator (through both
  /// secondLink slots). The old end's back-link is cleared first, and null unlinks.
  /// </summary>
  internal void LinkStart(FieldMarker marker)
  {
    switch (this.fieldChar.NodeType)
    {
      case ZenbeMex.NodeType.FieldStart:
        if (this.firstLink != null)
          this.firstLink.firstLink = (FieldMarker) null;
        this.firstLink = marker;
        if (this.firstLink == null)
          break;
        this.firstLink.firstLink = this;
        break;
      case ZenbeMex.NodeType.FieldSeparator:
        if (this.secondLink != null)
          this.secondLink.secondLink = (FieldMarker) null;
        this.secondLink = marker;
        if (this.secondLink == null)
          break;
        this.secondLink.secondLink = this;
        break;
      default:
        throw new InvalidOperationException(StringTable2.Lookup(-2076975464));
    }
  }

  [ZenbeMex.XAttr.DisplayNameAttribute]
  internal FieldType GetFieldType() => this.GetFieldChar().FieldType;

  internal ZenbeMex.Fields.FieldChar GetFieldChar() => this.fieldChar;

  /// <summary>
  /// Returns null without caching while a needed marker is missing: a separator needs both begin
  /// and end, a start needs its end, and an end needs its begin. Once all are present, the Field is
  /// built from the start, the optional separator and the end, then cached. Later relinking does
  /// not rebuild it.
  /// </summary>
  internal Field GetField()
  {
    if (this.field == null)
    {
      switch (this.GetDirection())
      {
        case FieldState.Separator:
          if (this.GetEndMarker() == null || this.GetBeginMarker() == null)
            return (Field) null;
          break;
        case FieldState.Start:
          if (this.GetEndMarker() == null)
            return (Field) null;
          break;
        case FieldState.End:
          if (this.GetBeginMarker() == null)
            return (Field) null;
          break;
        default:
          return (Field) null;
      }
      ZenbeMex.Fields.FieldStart start = (ZenbeMex.Fields.FieldStart) this.GetBeginMarker().fieldChar;
      ZenbeMex.Fields.FieldEnd end = (ZenbeMex.Fields.FieldEnd) this.GetEndMarker().fieldChar;
      ZenbeMex.Fields.FieldSeparator separator = this.GetSeparatorMarker() != null ? (ZenbeMex.Fields.FieldSeparator) this.GetSeparatorMarker().fieldChar : (ZenbeMex.Fields.FieldSeparator) null;
      this.field = FieldFactory.BuildField(start, separator, end);
    }
    return this.field;
  }

  internal void SetCachedField(Field value) => this.field = value;

  /// <summary>
  /// Hyperlink fields give ffdc().azkq(false). REF, NOTEREF and PAGEREF give a looked-up prefix
  /// plus the bookmark name, but only with InsertHyperlink set; everything else gives null.
  /// </summary>
  string INamedItem2.fkge
  {
    get
    {
      switch (this.GetFieldType())
      {
        case FieldType.FieldHyperlink:
          return ((ZenbeMex.Fields.FieldHyperlink) this.GetField()).ffdc().azkq(false);
        case FieldType.FieldRef:
          ZenbeMex.Fields.FieldRef refField = (ZenbeMex.Fields.FieldRef) this.GetField();
          if (refField.InsertHyperlink)
            return StringTable2.Lookup(-2076957806) + refField.BookmarkName;
          break;
        case FieldType.FieldNoteRef:
          ZenbeMex.Fields.FieldNoteRef noteRefField = (ZenbeMex.Fields.FieldNoteRef) this.GetField();
          if (noteRefField.InsertHyperlink)
            return StringTable2.Lookup(-2076957806) + noteRefField.BookmarkName;
          break;
        case FieldType.FieldPageRef:
          ZenbeMex.Fields.FieldPageRef pageRefField = (ZenbeMex.Fields.FieldPageRef) this.GetField();
          if (pageRefField.InsertHyperlink)
            return StringTable2.Lookup(-2076957806) + pageRefField.BookmarkName;
          break;
      }
      return (string) null;
    }
  }

  [SpecialName]
  public string GetScreenTip() => this.GetFieldType() != FieldType.FieldHyperlink ? (string) null : ((ZenbeMex.Fields.FieldHyperlink) this.GetField()).ScreenTip;

  /// <summary>
  /// Non-hyperlink fields give an empty string here, whereas GetScreenTip gives null for them.
  /// </summary>
  string INamedItem2.fkgd
  {
    get => this.GetFieldType() != FieldType.FieldHyperlink ? string.Empty : ((ZenbeMex.Fields.FieldHyperlink) this.GetField()).Target;
  }

  /// <summary>
  /// Page-related field types yield a number, and any other type yields -1. PAGE and PAGEREF also
  /// yield -1 when no page is found.
  /// </summary>
  internal int ComputeResult(gxe document)
  {
    switch (this.GetFieldType())
    {
      case FieldType.FieldPage:
        return FieldMarker.GetPageNumber((LayoutEntity) this);
      case FieldType.FieldNumPages:
        return this.GetNumPages(document);
      case FieldType.FieldSection:
        return FieldMarker.GetSectionNumber((LayoutEntity) this);
      case FieldType.FieldSectionPages:
        return FieldMarker.GetSectionPageCount((LayoutEntity) this);
      case FieldType.FieldPageRef:
        return this.GetPageRefPageNumber();
      default:
        return -1;
    }
  }

  /// <summary>
  /// first is the entity right after the end marker; last is the end of the flagged run starting
  /// there, or null when that entity is not flagged. Example: End, F1, F2, X with F1 and F2 flagged
  /// gives F1 and F2, while End, X gives X and null. Throws if the end marker is not in the tree or
  /// the sequence ends inside the flagged run.
  /// </summary>
  private void GetRangeAfterEnd(out LayoutEntity first, out LayoutEntity last)
  {
    TreeEnumerator iterator = this.aqxa().aqxg().Clone();
    if (!iterator.TrySetCurrent((IVersionable) this.GetEndMarker()) || !iterator.MoveNext())
      throw new InvalidOperationException();
    first = (LayoutEntity) iterator.Current();
    last = (LayoutEntity) null;
    while (((LayoutEntity) iterator.Current()).IsFlagged())
    {
      last = (LayoutEntity) iterator.Current();
      if (!iterator.MoveNext())
        throw new InvalidOperationException();
    }
  }

  /// <summary>
  /// Gives the entities strictly between separator and end. When the end directly follows the
  /// separator, first is the end marker and last is null, so nothing is removed and new nodes go
  /// before the end. Throws if either marker cannot be found or stepped past.
  /// </summary>
  private void GetResultRange(out LayoutEntity first, out LayoutEntity last)
  {
    TreeEnumerator iterator = this.aqxa().aqxg().Clone();
    if (!iterator.TrySetCurrent((IVersionable) this.GetSeparatorMarker()) || !iterator.MoveNext())
      throw new InvalidOperationException();
    LayoutEntity next = (LayoutEntity) iterator.Current();
    if (next == this.GetEndMarker())
    {
      first = next;
      last = (LayoutEntity) null;
    }
    else
    {
      if (!iterator.TrySetCurrent((IVersionable) this.GetEndMarker()) || !iterator.MovePrevious())
        throw new InvalidOperationException();
      first = next;
      last = (LayoutEntity) iterator.Current();
    }
  }

  /// <summary>
  /// Inserts before removing because the insertion is anchored at first, which the removal then
  /// detaches. Returns the first inserted entity, or null when nothing was inserted.
  /// </summary>
  private LayoutEntity ReplaceResult(
    LayoutEntity first,
    LayoutEntity last,
    NodeRange range,
    bool flagged,
    cmk context)
  {
    LayoutEntity inserted = this.InsertNodes(range, first, flagged, context);
    FieldMarker.RemoveNodes(first, last);
    return inserted;
  }

  /// <summary>
  /// A null last means an empty old result. The entity after last is captured before any detaching.
  /// The loop itself never advances the iterator and stops once Current is that captured entity.
  /// </summary>
  private static void RemoveNodes(LayoutEntity first, LayoutEntity last)
  {
    if (last == null)
      return;
    ShapeLinkManager linkManager = first.aqwz().elbs();
    TreeEnumerator iterator = first.aqxa().aqxg().Clone();
    iterator.SetCurrent((IVersionable) last);
    LayoutEntity next = iterator.MoveNext() ? (LayoutEntity) iterator.Current() : (LayoutEntity) null;
    iterator.SetCurrent((IVersionable) first);
    while ((object) iterator.Current() != next)
      linkManager.DetachNode((LayoutEntity) iterator.Current());
  }

  /// <summary>
  /// Nothing is inserted for a range at a boundary or inside one run. The first item is attached at
  /// anchor with AttachNodes, and later items are linked with LinkStoryRange. Each inserted entity
  /// is flagged when asked and reported to context when one is given.
  /// </summary>
  private LayoutEntity InsertNodes(
    NodeRange range,
    LayoutEntity anchor,
    bool flagged,
    cmk context)
  {
    if (range.AtBoundary() || range.IsRangeWithinRun())
      return (LayoutEntity) null;
    CommentContext enumerator = new CommentContext(range, anchor);
    LayoutEntity first = (LayoutEntity) null;
    while (enumerator.MoveNext())
    {
      if (flagged)
        enumerator.Current.dinj().SetFlagged(true);
      if (first == null)
        this.aqwz().elbs().AttachNodes(enumerator.Current.dink(), first = enumerator.Current.dinj(), this.aqxa());
      else
        this.aqwz().elbs().LinkStoryRange(enumerator.Current);
      context?.asug(enumerator.Current.dinj());
    }
    return first;
  }

  private int GetNumPages(gxe document)
  {
    return this.aqwz().elbl().yfh(DocumentContext3.bv.Start) + this.GetPageOffset(document);
  }

  /// <summary>
  /// Computes the adjustment through bmlt only while document.bmma() is false, then returns bmlz().
  /// </summary>
  private int GetPageOffset(gxe document)
  {
    if (!document.bmma())
      document.bmlt(this.GetStartingPageAdjustment());
    return document.bmlz();
  }

  /// <summary>
  /// Non-zero only when fcvv() holds and the first section restarts numbering: a start of 0 gives
  /// -1, and any other start gives 0.
  /// </summary>
  private int GetStartingPageAdjustment()
  {
    ZenbeMex.Document document = this.fieldChar.fgza();
    if (!document.fcvv())
      return 0;
    ZenbeMex.PageSetup pageSetup = document.FirstSection.PageSetup;
    if (!pageSetup.RestartPageNumbering)
      return 0;
    return pageSetup.PageStartingNumber != 0 ? 0 : -1;
  }

  /// <summary>
  /// Returns -1 for an unknown bookmark or one failing clep(). A target without a layout owner or
  /// container is reset with dtqi(null) and read again before the page lookup.
  /// </summary>
  private int GetPageRefPageNumber()
  {
    ZenbeMex.Fields.FieldPageRef pageRefField = (ZenbeMex.Fields.FieldPageRef) this.GetField();
    BookmarkElement2 bookmark = this.aqwz().elbx()[pageRefField.BookmarkName];
    if (bookmark == null || !bookmark.clep())
      return -1;
    pageRefField.ffip(bookmark.dtqg());
    LayoutEntity target = bookmark.dtqi();
    if (!target.HasLayoutOwner() || !target.HasContainer())
    {
      bookmark.dtqi((LayoutEntity) null);
      target = bookmark.dtqi();
    }
    return FieldMarker.GetPageNumber(target);
  }

  /// <summary>
  /// Walks up from entity: a span is first mapped to a laid-out entity, a text box jumps to its
  /// parent, and anything else moves to its container. Returns the first page reached, or null.
  /// </summary>
  private static PageNode FindPage(LayoutEntity2 entity)
  {
    while (entity != null)
    {
      switch (entity.Kind())
      {
        case LayoutElementKinds.Span:
          entity = FieldMarker.FindLaidOutEntity((LayoutEntity) entity);
          break;
        case LayoutElementKinds.Page:
          return (PageNode) entity;
        case LayoutElementKinds.TextBox:
          entity = ((TextBoxFrame) entity).GetParent();
          continue;
      }
      if (entity != null)
        entity = entity.GetContainer();
    }
    return (PageNode) null;
  }

  internal static int GetPageNumber(LayoutEntity entity)
  {
    PageNode page = FieldMarker.FindPage((LayoutEntity2) entity);
    return page == null ? -1 : page.PageNumber();
  }

  /// <summary>
  /// Counts pages sharing this page's BoundsInfo. The marker's cbqu() page counts unless ezit()
  /// holds, plus each following page whose clex() is the same bounds. Example: three pages with one
  /// bounds, the first not ezit, gives 3. The entity must be on a page, since FindPage's result is
  /// used unchecked.
  /// </summary>
  private static int GetSectionPageCount(LayoutEntity entity)
  {
    BoundsInfo bounds = FieldMarker.FindPage((LayoutEntity2) entity).GetMarker();
    int count = !bounds.cbqu().ezit() ? 1 : 0;
    for (PageNode page = bounds.cbqu().NextNode(); page != null && page.clex() == bounds; page = page.NextNode())
      ++count;
    return count;
  }

  /// <summary>
  /// Prefers the span parent's BoundsInfo over the page's. It counts that bounds plus each one
  /// reached through cbrb() until null, so a bounds with two before it gives 3.
  /// </summary>
  private static int GetSectionNumber(LayoutEntity entity)
  {
    entity = FieldMarker.FindLaidOutEntity(entity);
    BoundsInfo bounds = entity.GetSpanParent().dnxe() as BoundsInfo ?? FieldMarker.FindPage((LayoutEntity2) entity).GetMarker();
    int count = 0;
    for (; bounds != null; bounds = bounds.cbrb())
      ++count;
    return count;
  }

  /// <summary>
  /// An entity with a container is used as is, unless its root is a StoryRoot; then the span
  /// parent's dnxe() is mapped through barl(). Otherwise it scans backward, then forward, for an
  /// entity that has a container. Returns null if none is found or the entity is not in the tree.
  /// </summary>
  private static LayoutEntity FindLaidOutEntity(LayoutEntity entity)
  {
    if (entity.HasContainer())
      return !(entity.aqxa() is StoryRoot) ? entity : ((CloneableBase) entity.GetSpanParent().dnxe()).barl();
    TreeEnumerator iterator = entity.aqxa().aqxg().Clone();
    if (!iterator.TrySetCurrent((IVersionable) entity))
      return (LayoutEntity) null;
    while (iterator.MovePrevious())
    {
      entity = (LayoutEntity) iterator.Current();
      if (entity.HasContainer())
        return entity;
    }
    iterator.SetCurrent((IVersionable) entity);
    while (iterator.MoveNext())
    {
      entity = (LayoutEntity) iterator.Current();
      if (entity.HasContainer())
        return entity;
    }
    return (LayoutEntity) null;
  }

  private FieldMarker GetSecondLink() => this.secondLink;
}
