/// <summary>
/// Groups several internal helpers. The first few are small: a static color preset table picked by
/// style id, a rule set that registers three typed attributes, and a pairing of a blob with a key
/// derived from it. A visitor streams drawable content through a writer into a package archive. A
/// table layout node lazily computes and caches column bounds, widths and offsets, and clears them
/// again when child or property changes raise a layout-changed event. A loader reads an archive's
/// header and entry index, sets up chunked decompression, then imports each listed topic as HTML
/// into a document. While it imports, it serves the resources those topics reference.
/// </summary>
internal sealed class ThemeColorStyles2 : BaseSerializer {
    /// <summary>
    /// Sparse table filled only at slots 1, 33 and 41 by the static constructor; instances pick
    /// their preset by the context's style id.
    /// </summary>
    private static readonly SlotArray presets;

    internal ThemeColorStyles2(ChartContext4 context) : base(context) {
        // The static constructor has already run by this point, so the lookup sees the filled
        // slots.
        ApplyPreset(presets[context.GetStyleId()]);
    }

    static ThemeColorStyles2() {
        presets = new SlotArray();
        // Slots 1 and 33 use a 75 shade on Text1 and Dark1; slot 41 uses Light1 with no shade
        // (null layout).
        presets[1] = new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Text1, (IParagraphLayout)ThemeColorTable.GetShade(75d), 0d));
        presets[33] = new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Dark1, (IParagraphLayout)ThemeColorTable.GetShade(75d), 0d));
        presets[41] = new ColorPresetEntry(new ThemeColorGradient(0, ZenbeMex.Themes.ThemeColor.Light1, (IParagraphLayout)null, 0d));
    }
}

internal sealed class DefaultThemeRules : RuleBase {
    public DefaultThemeRules() {
    }

    protected override void ApplyDefaults(IStyledNode2 node, RuleSink sink) {
        // Registers three attributes in this order, typed as a color, a percentage list and an
        // integer; their names come from the string table.
        sink.Add((PropertyItem2)new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Color));
        sink.Add((PropertyItem2)new NamedAttribute(StringTable2.Lookup(-2076939887), (EvalResult)new SeparatedList(ValueKind3.Percentage)));
        sink.Add((PropertyItem2)new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.Integer));
    }
}

internal sealed class TextRangeInfo {
    /// <summary>
    /// The key is derived from this blob in the main constructor, so the two normally describe the
    /// same range.
    /// </summary>
    private readonly Blob blob;
    private readonly ResourceKey key;

    /// <summary>
    /// Splits the pair into its primary and secondary parts and defers to the main constructor.
    /// </summary>
    public TextRangeInfo(ArchiveFormat format, QueryPair pair, System.DateTime time) : this(format, pair.GetPrimary(), pair.GetSecondary(), time) {
    }

    public TextRangeInfo(ArchiveFormat format, CipherBase4 primary, CipherBase4 secondary, System.DateTime time) {
        blob = new Blob(format, primary, time);
        // Must follow the blob's creation, because the key is built from the blob's start and
        // checksum plus the secondary part.
        key = new ResourceKey(blob.GetStart(), blob.GetChecksum(), secondary);
    }

    /// <summary>
    /// Takes both parts as given; nothing here ties the key to the blob.
    /// </summary>
    public TextRangeInfo(Blob blob, ResourceKey key) {
        this.blob = blob;
        this.key = key;
    }

    /// <summary>
    /// The same start value the derived key was built from.
    /// </summary>
    public long GetStart() {
        return blob.GetStart();
    }

    public Blob GetRange() {
        return blob;
    }

    public ResourceKey GetBounds() {
        return key;
    }
}

internal sealed class ContentWalker : DocumentVisitorBase {
    private readonly Options options;
    private readonly PackageArchive archive;
    private readonly ContentWriter writer;

    /// <summary>
    /// Only stored and returned here; no Visit method reads it.
    /// </summary>
    private string title;

    /// <summary>
    /// Installed as the active visitor in the constructor; Border3 filtering reads its current
    /// state.
    /// </summary>
    private readonly TrackingVisitor visitor = new TrackingVisitor();

    public ContentWalker(SaveArgs saveArgs, SecurityOptions security) {
        // Builds the archive with no name comparer and no entry name mapping, in the format given
        // by the security options.
        archive = new PackageArchive((System.Collections.Generic.IComparer<string>)null, security.GetFormat(), EntryNameMapper.None);
        writer = new ContentWriter(archive, security);
        // The writer is opened here, so it is ready before any Export; Flush must be called
        // afterwards to close it.
        writer.Begin(saveArgs);
        options = new Options(security.GetSecurity());
        // From here on GetVisitor returns this tracking visitor, so Export dispatches through it
        // into the Visit/Leave overrides below.
        SetVisitor((DelegatingVisitor)visitor);
    }

    public void Export(Drawable drawable) {
        // Can be called for several drawables between construction and Flush; each one writes into
        // the same open writer.
        drawable.Accept(GetVisitor());
    }

    public void Flush() {
        writer.End();
    }

    public override void Visit(BlockData block) {
        // Block properties are written right after the block starts; Leave closes it, so blocks
        // nest in visiting order.
        writer.StartBlock(block.GetWidth(), block.GetHeight());
        writer.WriteBlockProperties(block.GetProperties());
    }

    public override void Leave(BlockData block) {
        writer.EndBlock();
    }

    public override void Visit(ShapeGroup group) {
        // Shape groups push on entry and pop in Leave, keeping the shape writer's stack balanced
        // with the tree.
        writer.GetShapeWriter().Push(group);
    }

    public override void Leave(ShapeGroup group) {
        writer.GetShapeWriter().Pop();
    }

    public override void Visit(ShapeNode2 shape) {
        // Hidden shapes are skipped entirely and nothing is pushed for them.
        if (shape.IsHidden()) {
            return;
        }
        writer.GetShapeWriter().Push(shape);
    }

    public override void Visit(DrawingShape shape) {
        writer.GetShapeWriter().Push(shape);
    }

    public override void Visit(Border3 border) {
        // The filter receives the visitor, options and current tracking state; a null result means
        // the border is not written.
        border = VisibilityCheck.Filter(border, GetVisitor(), options, visitor.GetCurrentState());
        if (border != null) {
            writer.GetShapeWriter().Push(border);
        }
    }

    public override void Visit(TextAnchor2 anchor) {
        writer.WriteAnchor(anchor);
    }

    public override void Visit(AnchoredPoint point) {
        writer.WriteAnchor(point);
    }

    /// <summary>
    /// The archive the writer fills; its content is complete only after Flush has ended the writer.
    /// </summary>
    public PackageArchive GetIndex() {
        return archive;
    }

    public string GetTitle() {
        return title;
    }

    public void SetTitle(string value) {
        title = value;
    }
}

internal sealed class TableLayoutNode : LinkedNodeBase {
    /// <summary>
    /// Parent version at the last raised change; NotifyChanged raises at most once per version, and
    /// -1 lets the first call through unless the version is also -1.
    /// </summary>
    private int lastVersion = -1;
    /// <summary>
    /// int.MinValue marks "not yet computed" for this and the offsets below; GetTotalWidth fills it
    /// lazily and ResetWidthCache restores the marker.
    /// </summary>
    private int totalWidth = -2147483648;
    private int leftIndent = -2147483648;
    private int centerIndent = -2147483648;
    private int rightIndent = -2147483648;
    /// <summary>
    /// Offsets stay at int.MinValue until SetIndents assigns them.
    /// </summary>
    private int offsetX = -2147483648;
    private int startOffset = -2147483648;
    /// <summary>
    /// Copied into clones, inherited from the next sibling on DetachFollowing, and used by
    /// ComputeColumnWidths only when its length matches the column count and every entry is
    /// positive.
    /// </summary>
    private int[] cachedWidths;
    /// <summary>
    /// Null until CalculateBounds runs; RecalculateBounds clears it to force a rebuild.
    /// </summary>
    private LayoutBounds bounds;
    /// <summary>
    /// Resolved per-column widths; null means unresolved, and ResetColumnWidths puts it back to
    /// null.
    /// </summary>
    private int[] widths;
    /// <summary>
    /// Created on demand; dropped after ComputeColumnWidths and in RecalculateBounds so the next
    /// use starts fresh.
    /// </summary>
    private ColumnLayout2 columnLayout;
    private TableWidthCalculator widthCalculator;
    /// <summary>
    /// True only while CalculateBounds is running.
    /// </summary>
    private bool calculating;
    private HorizontalPlacement borderSet;
    /// <summary>
    /// These two flags keep each width warning to one emission per node.
    /// </summary>
    private bool fixedWidthWarned;
    private bool widthWarned;

    public TableLayoutNode() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind9 GetNodeKind() {
        return NodeKind9.Table;
    }

    internal ShadingProperties GetLayoutState() {
        return (ShadingProperties)(object)base.GetStyle();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void ApplyProperties(StyleRef2 style) {
        base.ApplyProperties(style);
        // Raised after the base has applied the style, so listeners see the new properties.
        this.NotifyChanged((object)this);
    }

    internal override CellItem ResolveCell(LayoutEntity2 entity) {
        return GetParent().ResolveCell(entity);
    }

    internal override CellClone Clone3() {
        // The clone gets the style and its own copy of the cached widths array, but no children;
        // callers add children separately.
        TableLayoutNode clone = new TableLayoutNode();
        clone.ApplyProperties(GetStyle());
        if (GetCachedWidths() != null) {
            clone.SetCachedWidths((int[])GetCachedWidths().Clone());
        }
        return clone;
    }

    /// <summary>
    /// Nothing to take over when this is the last sibling.
    /// </summary>
    internal override void DetachFollowing() {
        if (GetNextSibling() == null) {
            return;
        }
        TableLayoutNode next = (TableLayoutNode)(object)GetNextSibling();
        // Adopts the next sibling's cached widths array (same reference) before the base class
        // proceeds.
        SetCachedWidths(next.GetCachedWidths());
        base.DetachFollowing();
    }

    internal override void CopyIntoTarget(LinkedNodeBase target) {
        if (target == null) {
            // With no explicit target, the parent's next sibling receives the copy.
            target = (LinkedNodeBase)(object)GetParent().GetNextSibling();
        }
        int i, j;
        System.Collections.Generic.IList<LayoutEntity2> entities = CollectEntities((LayoutEntity2)null, (LayoutEntity2)null);
        // Removes the collected entities last to first, then puts a fresh clone at the front of
        // the target and hands each child, last to first, to that clone.
        for (i = entities.Count - 1; i >= 0; i--) {
            entities[i].GetContainer().Remove(entities[i], true);
        }
        TableLayoutNode clone = (TableLayoutNode)(object)Clone3();
        target.InsertChild((CellClone)null, target.GetFirst(), (CellClone)clone);
        System.Collections.Generic.IList<CellClone> children = CollectRange((CellClone)null, (CellClone)null);
        for (j = children.Count - 1; j >= 0; j--) {
            children[j].CopyIntoTarget((LinkedNodeBase)clone);
        }
    }

    internal override void MoveInto(LinkedNodeBase target) {
        if (target == null) {
            // With no explicit target, the parent's previous sibling receives the content; the
            // clone is appended after its last child and children follow in order.
            target = (LinkedNodeBase)(object)GetParent().GetPreviousSibling();
        }
        TableLayoutNode clone = (TableLayoutNode)(object)Clone3();
        target.InsertChild(target.GetLast(), (CellClone)null, (CellClone)clone);
        System.Collections.Generic.IList<CellClone> children = CollectRange((CellClone)null, (CellClone)null);
        for (int i = 0; i < children.Count; i++) {
            children[i].MoveInto((LinkedNodeBase)clone);
        }
    }

    internal override void InsertChild(CellClone previous, CellClone next, CellClone child) {
        // Notifies before the base insert; NotifyChanged dedupes by parent version, so several
        // edits in one version raise a single event.
        this.NotifyChanged((object)this);
        base.InsertChild(previous, next, child);
    }

    internal override void RemoveChild(CellClone child) {
        this.NotifyChanged((object)this);
        base.RemoveChild(child);
    }

    internal override void ResetFlags() {
        // Walks from GetFirstRow along GetPreviousCell links until null; the other row loops in
        // this class walk the same way.
        for (TableCell row = GetFirstRow(); row != null; row = row.GetPreviousCell()) {
            row.ResetFlags();
        }
    }

    internal override void ClearLayout() {
        for (TableCell row = GetFirstRow(); row != null; row = row.GetPreviousCell()) {
            row.ClearLayout();
        }
    }

    internal override void OnLayoutChanged(object sender, Handler args) {
        // Detached tables and change kinds other than Layout and AutoFitLayout are ignored.
        if (GetParent() == null) {
            return;
        }
        ChangeKind kind = args.GetKind();
        if (kind != ChangeKind.AutoFitLayout && kind != ChangeKind.Layout) {
            return;
        }
        TableLayoutNode table = this;
        // For auto-fit, the change climbs outward. While a table's bounds differ after
        // recalculation and it sits in a cell, the cell's layout cache is reset and the enclosing
        // table is rechecked. Example: an inner table's column end changes, so its cell is reset.
        // If the outer table's bounds stay the same, the loop stops at the outer table.
        if (kind == ChangeKind.AutoFitLayout && GetLayoutState().AllowAutoFit()) {
            while (table.RecalculateBounds()) {
                if (!table.IsInnerTable()) {
                    break;
                }
                TableCellNode cell = (TableCellNode)(object)table.GetParent();
                cell.ResetLayoutCache();
                table = cell.Table().GetRowNode();
            }
        }
        // Invalidation and width reset start from the outermost table the loop reached, which
        // reset the nested tables below it too.
        LayoutHelper.Invalidate((StyledNode)table.GetFirstRow().GetLeftBorderCell(), false);
        table.ResetColumnWidths();
    }

    /// <summary>
    /// Clears resolved widths and each cell's cached width (back to int.MinValue). It recurses into
    /// nested tables, marks paragraphs through FlagPropagator, and sets every cell item's level to
    /// 0.
    /// </summary>
    private void ResetColumnWidths() {
        this.SetWidths((int[])null);
        for (TableCell row = GetFirstRow(); row != null; row = row.GetPreviousCell()) {
            for (TableCellNode cell = row.GetFirstCell(); cell != null; cell = cell.GetPreviousNode()) {
                cell.SetCachedWidth(int.MinValue);
                for (CellClone child = cell.GetFirst(); child != null; child = child.GetNextSibling()) {
                    if (NodeKind9.Table == child.GetNodeKind()) {
                        ((TableLayoutNode)(object)child).ResetColumnWidths();
                    } else if (NodeKind9.Paragraph == child.GetNodeKind()) {
                        FlagPropagator.MarkAllFrom(child);
                    }
                }
                for (CellNode item = cell.GetFirstCell(); item != null; item = item.GetNext()) {
                    item.Level(0);
                }
            }
        }
    }

    internal TableCell GetFirstRow() {
        return (TableCell)(object)GetFirst();
    }

    internal TableCell GetLastRow() {
        return (TableCell)(object)GetLast();
    }

    /// <summary>
    /// Reached through the last row's layout; GetTable and the style name both depend on this
    /// chain.
    /// </summary>
    internal ZenbeMex.Paragraph GetParagraph() {
        return GetLastRow().GetRowLayout().GetOwnerParagraph();
    }

    internal ZenbeMex.Tables.Table GetTable() {
        return GetParagraph().GetOwnerTable();
    }

    internal int GetColumnStart() {
        // The three bound getters share one lazily computed LayoutBounds: start maps to Minimum,
        // end to Preferred and count to Maximum.
        if (GetBounds() == null) {
            CalculateBounds();
        }
        return GetBounds().Minimum();
    }

    internal int GetColumnEnd() {
        if (GetBounds() == null) {
            CalculateBounds();
        }
        return GetBounds().Preferred();
    }

    internal int GetColumnCount() {
        if (GetBounds() == null) {
            CalculateBounds();
        }
        return GetBounds().Maximum();
    }

    private int[] GetLayoutWidths() {
        // With preferred widths, the width calculator first updates the table's layout result.
        // Only a result of kind one is turned into an array; otherwise null tells ResolveWidths to
        // fall back.
        if (GetLayoutState().HasPreferredWidths()) {
            GetWidthCalculator().ApplyTableLayout(this);
        }
        int[] result = null;
        if (LayoutResult.IsKindOne(GetTableLayout())) {
            result = GetTableLayout().ToIntArray();
        }
        return result;
    }

    internal int[] GetWidths() {
        // Calls ResolveWidths on every call; once widths exist that only refreshes the bounds when
        // auto-fit is allowed.
        ResolveWidths();
        return widths;
    }

    internal void SetWidths(int[] value) {
        widths = value;
    }

    internal bool HasWidthData() {
        return LayoutResult.IsKindOne(GetTableLayout());
    }

    internal bool IsAutoFit() {
        // A table with no layout result counts as auto-fit.
        if (GetTableLayout() == null) {
            return true;
        }
        return GetTableLayout().Kind() == LayoutMode3.AutoFit;
    }

    internal void SetLayoutType(LayoutMode3 mode) {
        LayoutMode3 effective = mode;
        if (effective != LayoutMode3.AutoFit) {
            effective = LayoutMode3.AutoFit;
        }
        if (GetTableLayout() != null) {
            GetTableLayout().SetKind(effective);
        }
        // Nested tables push the same kind up to each enclosing table in turn.
        if (IsInnerTable()) {
            GetParentTable().SetLayoutType(effective);
        }
    }

    internal bool HasResolvedWidths() {
        return widths != null;
    }

    internal void EnsureWidths() {
        if (!HasResolvedWidths()) {
            ResolveWidths();
        }
    }

    private void ResolveWidths() {
        // With auto-fit, bounds are computed first, which runs the width calculator before any
        // widths are read.
        if (GetLayoutState().AllowAutoFit()) {
            GetColumnEnd();
        }
        if (!HasResolvedWidths()) {
            // Fallback order: the layout result's widths, then computed widths from the cached
            // array or the column layout.
            widths = GetLayoutWidths();
            if (!HasResolvedWidths()) {
                widths = ComputeColumnWidths();
                // Only top-level tables emit this warning, and only once; the fixed-columns
                // warning applies to nested tables too.
                if (!IsInnerTable() && !IsWidthWarned()) {
                    WarningFormatter.EmitWarning(GetTable().Document.WarningCallback, StringTable2.Lookup(-2076980393), (object)GetTable());
                    SetWidthWarned(true);
                }
                if (GetLayoutState().HasFixedColumns() && !IsFixedWidthWarned()) {
                    WarningFormatter.EmitWarning(GetTable().Document.WarningCallback, StringTable2.Lookup(-2076980257), (object)GetTable());
                    SetFixedWidthWarned(true);
                }
            }
        }
    }

    internal LayoutResult GetTableLayout() {
        LayoutResult result;
        // Null when there is no owning table; HasWidthData and IsAutoFit handle that null.
        if (GetTable() != null) {
            result = GetTable().GetLayoutInfo().GetResult();
        } else {
            result = null;
        }
        return result;
    }

    internal bool TryApplyAutoFit() {
        if (!HasWidthData()) {
            return false;
        }
        // Switches to auto-fit only if every condition holds. There must be width data, and
        // auto-fit and compatibility must be enabled. The table must not be nested in a cell, its
        // layout must be FixedWidths, and it must not be fixed-width.
        bool apply = GetLayoutState().AllowAutoFit() && GetLayoutState().GetCompatibility().IsEnabled() && GetParent().GetNodeKind() != NodeKind9.Cell && GetTableLayout().Kind() == LayoutMode3.FixedWidths && !GetLayoutState().IsFixedWidth();
        if (apply) {
            this.SetLayoutType(LayoutMode3.AutoFit);
            // Resolved widths are cleared so the next query recomputes them under the new layout
            // kind.
            this.ResetColumnWidths();
        }
        return apply;
    }

    private string GetTableStyleName() {
        return GetParagraph().GetOwnerTable().GetStyleKey();
    }

    private int[] ComputeColumnWidths() {
        int[] result = null;
        int count = LayoutState8.GetColumnCount(this);
        // Cached widths are used only if their length equals the column count and all are
        // positive; count is zeroed as a rejection marker. Example: {1440, 0, 720} for three
        // columns is rejected.
        if (GetCachedWidths() != null && count == GetCachedWidths().Length) {
            for (int i = 0; i < count; i++) {
                if (GetCachedWidths()[i] <= 0) {
                    count = 0;
                    break;
                }
            }
            if (0 < count) {
                // Returned by reference, so the cached array and the resolved widths become the
                // same array.
                result = GetCachedWidths();
            }
        }
        if (result == null) {
            // Runs the column layout, converts each width to twips and clamps negatives to 0. It
            // then drops the layout so later calls rebuild it.
            GetColumnLayout().Layout();
            result = new int[GetColumnLayout().ColumnCount()];
            for (int j = 0; j < result.Length; j++) {
                int width = UnitConverter.ToTwips(GetColumnLayout().GetColumn(j).Width);
                result[j] = System.Math.Max(0, width);
            }
            columnLayout = null;
        }
        return result;
    }

    internal int[] GetCachedWidths() {
        return cachedWidths;
    }

    internal void SetCachedWidths(int[] value) {
        cachedWidths = value;
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal bool IsInnerTable() {
        // Calls GetParent without a null check, so the node must be attached; GetParentTable
        // checks for null before calling it.
        return GetParent().GetNodeKind() == NodeKind9.Cell;
    }

    [System.Runtime.CompilerServices.SpecialName]
    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal override TableLayoutNode GetParentTable() {
        if (!(GetParent() == null ? false : IsInnerTable())) {
            return null;
        }
        return ((TableCellNode)(object)GetParent()).Table().GetRowNode();
    }

    internal bool NeedsWidthRecalc() {
        // Requires a first row that starts a vertical merge, a table placed in a column container,
        // and no span across per IsSpannedAcross.
        return GetFirstRow().HasVerticalMergeStart() && IsInColumn() && !IsSpannedAcross();
    }

    private bool IsInColumn() {
        LayoutNode container = null;
        // Looks at the container of the first row's left border cell; no first row or no cell
        // means not in a column.
        if (GetFirstRow() != null && GetFirstRow().GetLeftBorderCell() != null) {
            container = GetFirstRow().GetLeftBorderCell().GetParentContainer();
        }
        if (container == null) {
            return false;
        }
        return container.Kind() == LayoutElementKinds.Column;
    }

    internal void UpdateVerticalMerge() {
        // Rows are rewritten only when the table sits in a column.
        if (!IsInColumn()) {
            return;
        }
        VerticalMergeType previous = GetFirstRow().GetCellProperties().GetVerticalMerge();
        // Each row's merge is derived from the previous row's resulting merge, so changes cascade.
        // After First, a non-restart row with content becomes First in legacy mode or Continued
        // otherwise. A restart row becomes None in legacy mode, else Previous. After Continued, a
        // row stays Continued only if it has content, else None.
        for (TableCell row = GetFirstRow().GetPreviousCell(); row != null; row = row.GetPreviousCell()) {
            VerticalMergeType merge = row.GetCellProperties().GetVerticalMerge();
            bool restart = row.GetCellProperties().IsMergeRestart();
            if (previous == VerticalMergeType.First) {
                if (!restart && HasCellContent(row)) {
                    merge = GetOptions().IsLegacyMode() ? VerticalMergeType.First : VerticalMergeType.Continued;
                }
            } else if (restart) {
                merge = GetOptions().IsLegacyMode() ? VerticalMergeType.None : VerticalMergeType.Previous;
            } else if (previous == VerticalMergeType.Continued) {
                merge = HasCellContent(row) ? VerticalMergeType.Continued : VerticalMergeType.None;
            }
            // Properties are copied and reapplied only when the merge value changes.
            if (row.GetCellProperties().GetVerticalMerge() != merge) {
                CellFormatProps props = CellFormatProps.CopyFrom(row.GetCellProperties());
                props.SetVerticalMerge(merge);
                row.ApplyProperties((StyleRef2)CellFormatProps.ToStyle(props));
            }
            previous = merge;
        }
    }

    private static bool HasCellContent(TableCell row) {
        bool found = false;
        // Stops at the sentinel or the first cell whose format has content; cells with no format
        // are skipped.
        for (TableCellNode cell = row.GetFirstCell(); !found && !cell.IsSentinel(); cell = cell.GetPreviousNode()) {
            if (cell.GetCellFormat() != null) {
                found = cell.GetCellFormat().HasContent();
            }
        }
        return found;
    }

    internal bool IsSpannedAcross() {
        // Only legacy mode can report a span, and only for a first row that starts a vertical
        // merge and a table in a column.
        if (!GetOptions().IsLegacyMode()) {
            return false;
        }
        if (!GetFirstRow().HasVerticalMergeStart()) {
            return false;
        }
        if (!IsInColumn()) {
            return false;
        }
        bool result = false;
        LayoutNode container = GetFirstRow().GetLeftBorderCell().GetParentContainer();
        // Both the container's owner node and its previous sibling must belong to this table
        // through their grandparent; the previous paragraph's row then decides.
        if ((object)container.GetOwnerNode().GetParent().GetParent() == (object)this) {
            StyledNode previous = container.GetOwnerNode().GetPreviousSibling();
            if (previous == null ? false : (object)previous.GetParent().GetParent() == (object)this) {
                result = ((ParagraphNode3)(object)previous).GetRow().HasVerticalMergeStart();
            }
        }
        return result;
    }

    internal int GetTotalWidth() {
        // Sums the left-border heights of the leading rows that start a vertical merge, and caches
        // the sum until ResetWidthCache. Outside legacy mode, a sum beyond the page content height
        // becomes 0. Example: 3000 + 4000 against a 6000 limit gives 0.
        if (totalWidth == int.MinValue) {
            int total = 0;
            if (NeedsWidthRecalc()) {
                for (TableCell row = GetFirstRow(); row != null && row.HasVerticalMergeStart(); row = row.GetPreviousCell()) {
                    total += row.GetLeftBorder().Height();
                }
                if (!GetOptions().IsLegacyMode()) {
                    int limit = GetFirstRow().GetLeftBorderCell().AsPage().GetContentHeight();
                    if (total > limit) {
                        total = 0;
                    }
                }
            }
            totalWidth = total;
        }
        return totalWidth;
    }

    internal void ResetWidthCache() {
        totalWidth = int.MinValue;
    }

    internal void NotifyChanged(object sender) {
        // Skips the event when there is no style, or when another sender calls and auto-fit is
        // off; this node itself always passes that check.
        if (GetLayoutState() == null || sender != (object)this && !GetLayoutState().AllowAutoFit()) {
            return;
        }
        BlockParent parent = GetBlockParent();
        if (parent == null) {
            return;
        }
        if (lastVersion == parent.GetVersion()) {
            return;
        }
        lastVersion = parent.GetVersion();
        // Auto-fit tables raise AutoFitLayout, others Layout; OnLayoutChanged handles the two
        // differently.
        ChangeKind kind = GetLayoutState().AllowAutoFit() ? ChangeKind.AutoFitLayout : ChangeKind.Layout;
        RaiseLayoutChanged((object)this, new Handler((LayoutEvents)this, kind, lastVersion, (Handler)null));
    }

    internal TableCell GetLastContinuousRow() {
        // Null when the first row does not start a vertical merge.
        TableCell last = null;
        for (TableCell row = GetFirstRow(); row != null && row.HasVerticalMergeStart(); row = row.GetPreviousCell()) {
            last = row;
        }
        return last;
    }

    internal bool IsFixedWidth() {
        return GetLayoutState().IsFixedWidth();
    }

    internal int GetLeftIndent() {
        return leftIndent;
    }

    private void SetLeftIndent(int value) {
        leftIndent = value;
    }

    internal int GetCenterIndent() {
        return centerIndent;
    }

    private void SetCenterIndent(int value) {
        centerIndent = value;
    }

    internal int GetRightIndent() {
        return rightIndent;
    }

    private void SetRightIndent(int value) {
        rightIndent = value;
    }

    internal int GetOffsetX() {
        return offsetX;
    }

    internal void SetOffsetX(int value) {
        offsetX = value;
    }

    internal int GetStartOffset() {
        return startOffset;
    }

    internal void SetStartOffset(int value) {
        startOffset = value;
    }

    internal void SetIndents(int left, int right) {
        // Each alignment's indent is stored relative to the left margin.
        this.SetLeftIndent(TableLayout.GetIndent(this, ZenbeMex.Tables.TableAlignment.Left, left, right) - left);
        SetCenterIndent(TableLayout.GetIndent(this, ZenbeMex.Tables.TableAlignment.Center, left, right) - left);
        SetRightIndent(TableLayout.GetIndent(this, ZenbeMex.Tables.TableAlignment.Right, left, right) - left);
        CellItem container = GetFirstRow().GetLeftBorderCell().GetContainer();
        // Right-aligned tables start at the container width minus the right margin, others at the
        // left margin. Example: width 9000, right 200 gives 8800; both offsets receive the value.
        int offset = TableLayout.IsRightAligned(GetFirstRow().GetLeftBorderCell()) ? container.GetWidth() - right : left;
        SetOffsetX(offset);
        SetStartOffset(offset);
    }

    internal bool IsCalculating() {
        return calculating;
    }

    private void SetCalculating(bool value) {
        calculating = value;
    }

    internal HorizontalPlacement GetBorderSet() {
        return borderSet;
    }

    internal void SetBorderSet(HorizontalPlacement value) {
        borderSet = value;
    }

    private ColumnLayout2 GetColumnLayout() {
        if (columnLayout == null) {
            columnLayout = new ColumnLayout2(this);
        }
        return columnLayout;
    }

    private TableWidthCalculator GetWidthCalculator() {
        if (widthCalculator == null) {
            // Keyed by the table's style name.
            widthCalculator = new TableWidthCalculator(GetTableStyleName());
        }
        return widthCalculator;
    }

    private void CalculateBounds() {
        this.SetCalculating(true);

        // The auto-fit attempt goes first; the column-layout bounds are the fallback.
        if (!TryBuildAutoFitBounds()) {
            BuildColumnBounds();
        }
        this.SetCalculating(false);
    }

    private void BuildColumnBounds() {
        GetColumnLayout().ResetWidths();
        // Bounds use 0, then the column layout's total width, then its resolved width.
        this.SetBounds(new LayoutBounds(0, GetColumnLayout().TotalWidth(), GetColumnLayout().ResolvedWidth()));
    }

    private bool TryBuildAutoFitBounds() {
        if (!GetLayoutState().AllowAutoFit()) {
            return false;
        }
        // The calculator builds its layout even when this method ends up returning false.
        LayoutBounds result = GetWidthCalculator().BuildLayout(this);
        // If the layout is still auto-fit, the column-layout bounds are used instead.
        if (IsAutoFit()) {
            return false;
        }
        this.SetBounds(result);
        return true;
    }

    private bool RecalculateBounds() {
        // Bounds that were never computed count as changed, so OnLayoutChanged keeps climbing.
        if (GetBounds() == null) {
            return true;
        }
        // Captures the old end and count, discards both helpers and the bounds, then recomputes
        // through the getters and reports any difference.
        int oldEnd = GetColumnEnd();
        int oldCount = GetColumnCount();
        columnLayout = null;
        widthCalculator = null;
        this.SetBounds((LayoutBounds)null);
        return oldEnd != GetColumnEnd() || !(oldCount == GetColumnCount());
    }

    private LayoutBounds GetBounds() {
        return bounds;
    }

    private void SetBounds(LayoutBounds value) {
        bounds = value;
    }

    private bool IsFixedWidthWarned() {
        return fixedWidthWarned;
    }

    private void SetFixedWidthWarned(bool value) {
        fixedWidthWarned = value;
    }

    private bool IsWidthWarned() {
        return widthWarned;
    }

    private void SetWidthWarned(bool value) {
        widthWarned = value;
    }
}

internal sealed class NullableValueWrapper : TypedValueBase<PrimitiveReader> {
    public NullableValueWrapper(PrimitiveReader value, System.Nullable<DebugFlag> flag) : base(value, flag) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Nullable<PrimitiveReader> ConvertTo() {
        // Wraps the held reader value.
        return new System.Nullable<PrimitiveReader>(Value);
    }

    internal override DataValue CloneWrapper() {
        // The clone gets a copy of the value and the same flag.
        return new NullableValueWrapper(Value.Copy(), GetFlag());
    }

    private protected override JsonTokenType GetCoreType() {
        return Value.GetTokenType();
    }

    internal override bool IsSameValue(DataValue other) {
        // Values that convert to a reader are compared with AreEqual. A VariantValue runs its own
        // comparison against this one. Everything else goes to the base class.
        System.Nullable<PrimitiveReader> converted = other.ConvertTo();
        if (converted.HasValue) {
            PrimitiveReader otherValue = converted.GetValueOrDefault();
            return PrimitiveReader.AreEqual(Value, otherValue);
        }
        if (other is VariantValue) {
            return other.IsSameValue(this);
        }
        return base.IsSameValue(other);
    }

    public override TypeToConvert ConvertTo<TypeToConvert>() {
        TypeToConvert result;
        // A failed conversion is reported with the value's token type and the requested type.
        if (!this.TryGetValue<TypeToConvert>(out result)) {
            Diagnostics2.Throw(Value.GetTokenType(), typeof(TypeToConvert));
        }
        return result;
    }

    public override void SetValue(ValueWriter writer, SerializationContext context = null) {
        if (writer == null) {
            // A null writer is reported before anything is written.
            Diagnostics2.Throw(StringTable2.Lookup(-2077858270));
        }
        Value.WriteTo(writer);
    }
}

internal sealed class ChmResourceLoader : ZenbeMex.Loading.IResourceLoadingCallback {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ChunkedReader chunkReader;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long contentOffset;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RecordIndex index;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<string, byte[]> resourceCache;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string currentTopic;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.Loading.ChmLoadOptions loadOptions;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<string> loadedTopics;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.BinaryReader reader;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.DocumentBuilder builder;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string originalFileName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<ZenbeMex.BookmarkStart> bookmarks;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly BookmarkNameGenerator bookmarkNames;

    internal ChmResourceLoader(System.IO.Stream stream, ZenbeMex.Document document, ZenbeMex.Loading.ChmLoadOptions options) {
        reader = new System.IO.BinaryReader(stream);
        builder = new ZenbeMex.DocumentBuilder(document);
        loadedTopics = new UniqueSet<string>();
        bookmarks = new UniqueSet<ZenbeMex.BookmarkStart>();
        bookmarkNames = new BookmarkNameGenerator();
        loadOptions = options;
        originalFileName = document.OriginalFileName;

        if (loadOptions.OriginalFileName != null) {
            // A file name in the load options replaces the document's own.
            originalFileName = loadOptions.OriginalFileName;
        }
    }

    internal void LoadDocument() {
        FileHeader header = FileHeader.Read(reader);
        // The content offset, context and index have to be read in this order, each from where the
        // previous read left the stream.
        reader.BaseStream.Position = header.GetPrimaryLength();
        contentOffset = header.GetSecondaryLength();
        ReaderContext2 context = ReaderContext2.Read(reader);
        index = RecordIndex.ReadFrom(reader, context);
        // Decompression setup uses the index, so it runs after the index is read.
        this.InitializeDecompression();
        System.Collections.Generic.List<string> topics = GetTopics(header.GetTextEncoding());
        string baseDirectory = builder.Document.GetBaseDirectory();
        ZenbeMex.Loading.IResourceLoadingCallback previousCallback = builder.Document.ResourceLoadingCallback;

        try {
            // The base directory and resource callback are swapped only for the import and
            // restored in finally, even if loading throws.
            builder.Document.SetBaseDirectory(string.Empty);
            builder.Document.ResourceLoadingCallback = this;
            // Loading fewer topics than the index's suffix count is reported as data loss.
            if (LoadTopics(topics) < index.GetSuffixCount()) {
                Warn(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076321209));
            }
        }
        finally {
            builder.Document.SetBaseDirectory(baseDirectory);
            builder.Document.ResourceLoadingCallback = previousCallback;
        }
    }

    public ZenbeMex.Loading.ResourceLoadingAction ResourceLoading(ZenbeMex.Loading.ResourceLoadingArgs args) {
        // Resolves the URI against the topic being imported and lower-cases it, so lookups ignore
        // case.
        string path = PathUtil.ResolveRelative(currentTopic, args.Uri).ToLowerInvariant();
        EntryRecord entry = FindEntry(path);
        // An unknown entry still returns UserProvided, with null data.
        if (entry == null) {
            args.SetData(null);
            return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
        }

        if (resourceCache == null) {
            resourceCache = new System.Collections.Generic.Dictionary<string, byte[]>();
        }
        byte[] data;
        if (!resourceCache.TryGetValue(path, out data)) {
            try {
                data = ReadEntry(entry);
            }
            catch (System.InvalidOperationException) {
                if (args.ResourceType != ZenbeMex.Loading.ResourceType.Image) {
                    throw;
                }

                data = ImageCodecHelper.LoadProfileBytes();
            }

            resourceCache.Add(path, data);
        }
        args.SetData(data);
        return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
    }

    private void InitializeDecompression() {
        // Chunked reading is set up only when both the reset table and the control data can be
        // read.
        OffsetTable3 resetTable = ReadResetTable();
        if (resetTable != null) {
            ControlData controlData = ReadControlData();
            if (controlData != null) {
                chunkReader = new ChunkedReader(controlData, resetTable, reader);
            }
        }
    }

    private System.Collections.Generic.List<string> GetTopics(System.Text.Encoding encoding) {
        string defaultTopic = null;
        string tocFile = null;
        System.Collections.Generic.List<string> topics;
        // Default topic and TOC file are first taken from one index entry. Whichever is missing or
        // invalid is then taken from a pair of two other entries, read only when both exist.
        EntryRecord systemEntry = FindEntry(StringTable2.Lookup(-2076321085));
        if (systemEntry != null) {
            FontNames names = FontNames.Parse(ReadEntry(systemEntry), encoding);
            defaultTopic = names.GetSubFamily();
            tocFile = names.GetFamily();
        }
        if (!StringHelper.IsValid(defaultTopic) || !IsTocFile(tocFile)) {
            EntryRecord windowsEntry = FindEntry(StringTable2.Lookup(-2076321027));
            EntryRecord stringsEntry = FindEntry(StringTable2.Lookup(-2076321042));
            if (windowsEntry != null && stringsEntry != null) {
                byte[] windowsData = ReadEntry(windowsEntry);
                NamePair pair;
                byte[] stringsData = ReadEntry(stringsEntry);
                pair = NamePair.Create(windowsData, stringsData, encoding);
                if (!StringHelper.IsValid(defaultTopic)) {
                    defaultTopic = pair.GetSecondaryName();
                }
                if (!IsTocFile(tocFile)) {
                    tocFile = pair.GetPrimaryName();
                }
            }
        }
        // The default topic comes first, followed by the entries the TOC parser appends.
        topics = new System.Collections.Generic.List<string>();
        if (StringHelper.IsValid(defaultTopic)) {
            topics.Add(defaultTopic);
        }
        if (IsTocFile(tocFile)) {
            ReadTableOfContents(tocFile, topics, encoding);
        }

        return topics;
    }

    private int LoadTopics(System.Collections.Generic.List<string> topics) {
        // An empty list is reported and counts as nothing loaded.
        if (topics.Count == 0) {
            Warn(ZenbeMex.WarningType.UnexpectedContent, StringTable2.Lookup(-2076320481));
            return 0;
        }
        string path;
        ZenbeMex.Paragraph paragraph;
        int loaded = 0;
        LinkRewriter rewriter;
        bool isFirst;
        EntryRecord entry;
        ResourceLoader3 resourceLoader = new ResourceLoader3((ZenbeMex.Loading.IResourceLoadingCallback)this, builder.Document.WarningCallback);
        // True only when nothing has been loaded yet, so later batches, including the recursive
        // one, start with a paragraph break.
        isFirst = loadedTopics.Count() == 0;
        rewriter = new LinkRewriter(originalFileName, index, loadedTopics, bookmarkNames);
        byte[] data;
        ZenbeMex.Node previousNode;
        foreach (string topic in topics) {
            path = UriPathHelper.ResolveLocalPath(string.Empty, topic);
            if (!loadedTopics.Contains(path)) {
                entry = FindEntry(path);
                if (entry != null) {
                    // Only paths with one of two accepted suffixes are imported; others are
                    // reported as data loss.
                    if (!path.EndsWith(StringTable2.Lookup(-2076875024), System.StringComparison.Ordinal) && !path.EndsWith(StringTable2.Lookup(-2076875027), System.StringComparison.Ordinal)) {
                        Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076320478), (object)path));
                    }
                    else {
                        data = ReadEntry(entry);
                        if (!isFirst) {
                            builder.InsertParagraph();
                        }
                        // The path is recorded before importing.
                        loadedTopics.Add(path);
                        paragraph = builder.CurrentParagraph;
                        previousNode = paragraph.PreviousSibling;
                        // Serves ResourceLoading for this topic only; cleared in finally so later
                        // requests do not resolve against it.
                        currentTopic = path;
                        try {
                            rewriter.CurrentBase(topic);
                            rewriter.Normalize(path);
                            ExportOptions3 exportOptions = loadOptions.CreateOptions();
                            exportOptions.resolver = rewriter;
                            HtmlLoader htmlLoader = new HtmlLoader(exportOptions, ZenbeMex.LoadFormat.Chm, resourceLoader);
                            htmlLoader.Load((System.IO.Stream)new System.IO.MemoryStream(data), loadOptions.Encoding, builder, false);
                            loaded++;
                        }
                        finally {
                            currentTopic = null;
                        }
                        // Moving to the body's last paragraph makes the next topic append after
                        // this one.
                        builder.MoveTo(builder.CurrentParagraph.ParentSection.Body.LastParagraph);
                        // If the import removed the starting paragraph, the current paragraph
                        // takes its place as the bookmark target.
                        if (paragraph.ParentNode == null) {
                            paragraph = builder.CurrentParagraph;
                        }

                        // When the import put a new table directly before the paragraph, the
                        // bookmark goes into that table's first cell's first paragraph.
                        if (paragraph.PreviousSibling != previousNode && paragraph.PreviousSibling != null && paragraph.PreviousSibling.NodeType == ZenbeMex.NodeType.Table) {
                            paragraph = ((ZenbeMex.Tables.Table)paragraph.PreviousSibling).FirstRow.FirstCell.FirstParagraph;
                        }
                        InsertTopicBookmark(paragraph, path);
                        isFirst = false;
                    }
                }
            }
        }
        // Links found while importing may queue further topics; they are loaded recursively and
        // added to the count.
        if (rewriter.PendingTopics.Count > 0) {
            loaded += LoadTopics(rewriter.PendingTopics);
        }
        return loaded;
    }

    private void InsertTopicBookmark(ZenbeMex.Paragraph paragraph, string path) {
        // The end marker is inserted first and the start then goes before it. This leaves an empty
        // bookmark at the start of the paragraph.
        string name = bookmarkNames.GetName(path);
        ZenbeMex.BookmarkEnd bookmarkEnd = new ZenbeMex.BookmarkEnd((ZenbeMex.DocumentBase)builder.Document, name);
        paragraph.InsertBefore<ZenbeMex.BookmarkEnd>(bookmarkEnd, paragraph.FirstChild);
        ZenbeMex.BookmarkStart bookmarkStart = new ZenbeMex.BookmarkStart((ZenbeMex.DocumentBase)builder.Document, name, 0);
        paragraph.InsertBefore<ZenbeMex.BookmarkStart>(bookmarkStart, paragraph.FirstChild);
        bookmarks.Add(bookmarkStart);
    }

    private OffsetTable3 ReadResetTable() {
        EntryRecord resetEntry = FindEntry(StringTable2.Lookup(-2076320353));
        EntryRecord contentEntry = FindEntry(StringTable2.Lookup(-2076320273));
        EntryRecord controlEntry = FindEntry(StringTable2.Lookup(-2076320712));
        // All three entries must exist and be stored uncompressed, because they are read before
        // decompression is available.
        if (resetEntry == null || resetEntry.IsCompressed() || contentEntry == null || contentEntry.IsCompressed() || controlEntry == null || controlEntry.IsCompressed()) {
            return null;
        }
        byte[] data = ReadEntry(resetEntry);
        if (data == null) {
            return null;
        }

        return OffsetTable3.Read(data, contentOffset, contentEntry.GetOffset());
    }

    private ControlData ReadControlData() {
        EntryRecord entry = FindEntry(StringTable2.Lookup(-2076320712));
        if (entry == null) {
            return null;
        }
        byte[] data = ReadEntry(entry);
        if (data == null) {
            return null;
        }
        return ControlData.Parse(data);
    }

    private EntryRecord FindEntry(string path) {
        EntryRecord entry = index.Find(path);
        // Every miss is reported as data loss before null is returned.
        if (entry == null) {
            Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076320691), (object)path));
        }
        return entry;
    }

    private byte[] ReadEntry(EntryRecord entry) {
        if (!entry.IsCompressed()) {
            // Uncompressed data is read from its absolute position; compressed data needs the
            // chunk reader or throws InvalidOperationException.
            return ReadBytes(contentOffset + entry.GetOffset(), entry.GetLength());
        }

        if (chunkReader == null) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076320618));
        }
        return chunkReader.ReadRange(entry);
    }

    private byte[] ReadBytes(long position, long length) {
        // Lengths outside 0..int.MaxValue are rejected, because BinaryReader.ReadBytes takes an
        // int.
        if (length < 0 || length > int.MaxValue) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076320558));
        }
        // Moves the shared stream, so no caller relies on its previous position.
        reader.BaseStream.Position = position;
        return reader.ReadBytes((int)length);
    }

    private void ReadTableOfContents(string tocFile, System.Collections.Generic.List<string> topics, System.Text.Encoding encoding) {
        EntryRecord entry = FindEntry(UriPathHelper.ResolvePath(string.Empty, tocFile));
        if (entry != null) {
            byte[] data = ReadEntry(entry);
            if (data != null) {
                // Parsed topic names are appended to the list in place.
                TocParser.Parse(data, topics, encoding);
            }
        }
    }

    private void Warn(ZenbeMex.WarningType type, string description) {
        // Without a warning callback, warnings are dropped.
        if (builder.Document.WarningCallback != null) {
            builder.Document.WarningCallback.Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.Chm, description));
        }
    }

    private static bool IsTocFile(string path) {
        // Requires a valid path ending in one fixed suffix, compared ordinally and
        // case-sensitively.
        return StringHelper.IsValid(path) && path.EndsWith(StringTable2.Lookup(-2076320536), System.StringComparison.Ordinal);
    }
}
/// <summary>
/// Allowed once per method and not inherited; the three fields can only be set as named arguments,
/// since the constructor takes none.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodTagAttribute : System.Attribute {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string primaryName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string secondaryName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string tag;

    public MethodTagAttribute() {
    }
}
