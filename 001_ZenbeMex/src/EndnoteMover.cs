/// <summary>
/// Decides where a layout line carrying endnotes belongs, following the page setup's endnote
/// position of end of section or end of document; any other position throws
/// InvalidOperationException. CanFit first relinks section endnotes onto linked bounds and then
/// asks NeedsMove. When a move is due, or whenever Finish runs, a non-empty line has its anchor
/// retargeted by MoveEndnotes and an empty line is committed. PrepareLine acts only on empty lines,
/// marking the owning notes as moved and adding the line to each owner's layer.
/// </summary>
internal sealed class EndnoteMover : LineLayouter {
    public EndnoteMover() {
    }
    protected override void Finish() {
        if (!GetLine().IsEmpty()) {
            MoveEndnotes();
            return;
        }

        GetLine().Commit();
    }
    protected override bool CanFit() {
        // This returns true only when relinking actually ran and the column has no descriptor.
        if (RelinkSectionEndnotes()) {
            return true;
        }

        if (!NeedsMove()) {
            return false;
        }

        if (!GetLine().IsEmpty()) {
            MoveEndnotes();
        } else {
            GetLine().Commit();
        }
        return true;
    }
    protected override void PrepareLine() {
        if (!GetLine().IsEmpty()) {
            return;
        }

        LayoutColumn column = (LayoutColumn)GetLine().GetParent();
        PageSetupData pageSetup = column.GetMarker().GetPageSetup();
        ZenbeMex.Notes.EndnotePosition position = pageSetup.EndnotePosition();
        if (position == ZenbeMex.Notes.EndnotePosition.EndOfSection) {
            BoundsInfo bounds = column.GetMarker();
            // With a dirty setup and linked bounds the column is left alone here; the same
            // condition makes MoveEndnotes target the linked bounds.
            if (pageSetup.IsDirty() && bounds.GetLinkedBounds() != null) {
                return;
            }

            LayerNode first = null;
            LayerNode last = null;
            // Scans this column and the ones after it: the first non-empty descriptor supplies the
            // first layer, and the last non-empty one supplies the last layer.
            for (LayoutColumn current = column; current != null; current = current.NextColumn()) {
                if (current.Descriptor() != null && !current.Descriptor().IsEmpty()) {
                    if (first == null) {
                        first = current.Descriptor().GetFirstLayer();
                    }
                    last = current.Descriptor().GetLastLayer();
                }
            }

            System.Collections.Generic.List<CloneableBase> owners = new System.Collections.Generic.List<CloneableBase>();
            // The first != null test also keeps last.GetPrevious() from being called when no
            // descriptor was found, since last is then null too. The walk steps from first through
            // GetPrevious and stops at last's previous layer, so last is included.
            for (LayerNode layer = first; first != null && layer != last.GetPrevious(); layer = layer.GetPrevious()) {
                // Owners are kept unique, so each one is marked and given the line only once even
                // when several layers share it.
                if (!owners.Contains((CloneableBase)layer.GetOwner())) {
                    owners.Add((CloneableBase)layer.GetOwner());
                }
            }

            foreach (CloneableBase owner in owners) {
                owner.SetMoved(true);
                owner.GetLayer().AddItem((CellItem)GetLine());
            }
            return;
        }

        if (position == ZenbeMex.Notes.EndnotePosition.EndOfDocument) {
            for (CloneableBase note = (CloneableBase)column.GetDocumentLayout().GetEndnoteArea().GetFirstChild(); note != null; note = (CloneableBase)note.GetNext()) {
                note.SetMoved(true);
                note.GetLayer().AddItem((CellItem)GetLine());
            }
            return;
        }

        throw new System.InvalidOperationException(StringTable2.Lookup(-2077219314));
    }
    private bool RelinkSectionEndnotes() {
        if (GetLine().IsEmpty()) {
            return false;
        }

        LayoutColumn column = (LayoutColumn)GetLine().GetParent();
        BoundsInfo bounds = column.GetMarker();
        if (bounds.GetPageSetup().EndnotePosition() != ZenbeMex.Notes.EndnotePosition.EndOfSection) {
            return false;
        }

        if (bounds.GetLinkedBounds() == null) {
            return false;
        }

        System.Collections.Generic.List<FootnoteElement2> elements = GetElements();
        // Only elements whose column belongs to the linked bounds are rearranged onto the line
        // found for the linked bounds' holder.
        for (int i = elements.Count - 1; i >= 0; i--) {
            if (((LayoutColumn)elements[i].GetAncestor(LayoutElementKinds.Column)).GetMarker() == bounds.GetLinkedBounds()) {
                RowNode row = (RowNode)elements[i].GetParentNode();
                LayoutLine line = row.GetLayoutRoot().FindLine((IPropertyHolder)bounds.GetLinkedBounds().GetHolder(), true);
                row.GetLayer().Rearrange(line, true);
            }
        }
        return column.Descriptor() == null;
    }
    private void MoveEndnotes() {
        LayoutColumn column = (LayoutColumn)GetLine().GetParent();
        LayoutColumn target;
        PageSetupData pageSetup = column.GetMarker().GetPageSetup();
        ZenbeMex.Notes.EndnotePosition position = pageSetup.EndnotePosition();
        if (position == ZenbeMex.Notes.EndnotePosition.EndOfSection) {
            BoundsInfo bounds = column.GetMarker();
            if (pageSetup.IsDirty() && bounds.GetLinkedBounds() != null) {
                target = FindTargetColumn(bounds.GetLinkedBounds());
            } else {
                target = FindTargetColumn(bounds);
            }
        } else if (position == ZenbeMex.Notes.EndnotePosition.EndOfDocument) {
            target = FindTargetColumn((BoundsInfo)column.GetDocumentLayout().GetBodyArea().GetLastChild());
        } else {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077219314));
        }

        // When the target is the line's own column, the anchor target is cleared to null instead
        // of pointing at a found line.
        CellItem item = target != column ? column.GetDocumentLayout().GetEndnoteArea().FindLine((IPropertyHolder)target, true) : null;
        column.Descriptor().GetAnchor().SetTarget(item);
    }
    private bool EndsWithColumnBreak(LayoutColumn column) {
        if (!EndsWithLine(column)) {
            return false;
        }

        return CharWidths.IsColumnBreak(((LayoutNode2)column.GetLastItem()).GetEndMark().Code);
    }
    private bool EndsWithSectionBreak(LayoutColumn column) {
        if (!EndsWithLine(column)) {
            return false;
        }

        return CharWidths.IsSectionBreak(((LayoutNode2)column.GetLastItem()).GetEndMark().Code);
    }
    /// <summary>
    /// EndsWithLine guards both break checks, so an empty column, or one whose last item is not a
    /// line, counts as having no break.
    /// </summary>
    private bool EndsWithLine(LayoutColumn column) {
        if (column.IsEmpty()) {
            return false;
        }

        if (column.GetLastItem().GetKind() != LayoutElementKinds.Line) {
            return false;
        }

        return true;
    }
    /// <summary>
    /// A single-column setup takes the first column directly. Otherwise the first column reached
    /// through PreviousColumn that ends with a column break is used, and finding none throws.
    /// </summary>
    private LayoutColumn FindTargetColumn(BoundsInfo bounds) {
        LayoutColumn first = bounds.GetFirstColumn();
        if (bounds.GetPageSetup().ColumnCount() == 1) {
            return first;
        }

        for (LayoutColumn column = first; column != null; column = column.PreviousColumn()) {
            if (EndsWithColumnBreak(column)) {
                return column;
            }
        }
        throw new System.InvalidOperationException(StringTable2.Lookup(-2077219314));
    }
    /// <summary>
    /// A move is due when endnotes go at document end and the column is non-empty without a section
    /// break. At section end, it is due when the setup is dirty and these bounds are not last, or
    /// when the column is non-empty without a column break. It is also due when the column and its
    /// descriptor are both empty, or when the column is empty but the next one is not.
    /// </summary>
    private bool NeedsMove() {
        LayoutColumn column = (LayoutColumn)GetLine().GetParent();
        PageSetupData pageSetup = column.GetMarker().GetPageSetup();
        if (pageSetup.EndnotePosition() == ZenbeMex.Notes.EndnotePosition.EndOfDocument && !column.IsEmpty() && !EndsWithSectionBreak(column)) {
            return true;
        }

        if (pageSetup.EndnotePosition() == ZenbeMex.Notes.EndnotePosition.EndOfSection) {
            if (column.GetMarker().GetPageSetup().IsDirty() && !column.GetMarker().IsLast()) {
                return true;
            }

            if (!column.IsEmpty() && !EndsWithColumnBreak(column)) {
                return true;
            }
        }

        if (column.IsEmpty() && column.Descriptor().IsEmpty()) {
            return true;
        }

        if (column.IsEmpty() && column.NextColumn() != null && !column.NextColumn().IsEmpty()) {
            return true;
        }

        return false;
    }
}
