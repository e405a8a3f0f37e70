/// <summary>
/// Rewrites the cell records of a sheet range to a writer, one slot per column of the source info.
/// Each loaded cell is first adjusted with bounds from the DataProvider and then serialized;
/// missing or skipped columns get an empty slot. Meanwhile each cell's size (end minus start) is
/// tracked on a copy of the row source, and the sizes are applied once at the end if any changed.
/// Tracking is off when the tab stop reader has a secondary table. ComputeCell instead remaps shape
/// entry indices from a source range to a target range before writing.
/// </summary>
internal sealed class RangeFormatter : BaseSheetWriter
{
    private readonly TabStopReader tabStopReader;
    private readonly DataProvider dataProvider;
    private readonly EvalContext evalContext;
    public RangeFormatter(BinaryDataReader reader, RangeInfo sourceRange, RangeInfo targetRange, bool flag, RowSource rows, TabStopReader tabStops, DataProvider provider, EvalContext context)
        : base(reader, sourceRange, targetRange, flag, rows)
    {
        tabStopReader = tabStops;
        dataProvider = provider;
        evalContext = context;
    }

    public override void ApplyAll()
    {
        // Sizes are collected on a copy, so the row source's stored results stay the baseline that
        // UpdateSize compares against.
        RowSource rows = GetRowSource().Copy();
        bool changed = false;
        for (int column = 0; column < GetSourceInfo().GetCount(); column++)
        {
            CellRecord cell = LoadCell(column);
            if (cell == null)
            {
                // A missing cell still writes an empty slot, keeping output positions aligned with
                // column numbers.
                GetWriter().WriteEmpty();
                continue;
            }
            GetWriter().Write(Serialize(cell));
            changed |= this.UpdateSize(column, cell, rows);
        }
        // After all columns, the writer is completed, its stream is set to the source's total
        // length and then flushed; sizes are applied last, and only if one changed.
        GetWriter().Complete();
        GetWriter().GetStream().SetLength(GetSourceInfo().GetTotalLength());
        GetWriter().Flush();
        if (changed)
        {
            this.ApplySizes(rows.GetSizes());
        }
    }

    public override void ApplyRange(Deferred<int> range)
    {
        int column;
        bool changed;
        RowSource rows = GetRowSource().Copy();
        changed = false;
        CellRecord cell;
        Deferred<int> selected = ResolveRange(range);
        for (column = 0; column < GetSourceInfo().GetCount(); column++)
        {
            // Columns outside the resolved selection, or with a stored length of zero, get an
            // empty slot without being loaded.
            if (!selected.Contains(column) || GetSourceInfo().GetLength(column) == 0)
            {
                GetWriter().WriteEmpty();
                continue;
            }
            cell = LoadCell(column);
            // Serialize turns a null cell into EmptyBytes.Value.
            GetWriter().Write(Serialize(cell));
            changed |= this.UpdateSize(column, cell, rows);
        }
        GetWriter().Complete();
        GetWriter().GetStream().SetLength(GetSourceInfo().GetTotalLength());
        GetWriter().Flush();
        if (changed)
        {
            this.ApplySizes(rows.GetSizes());
        }
    }

    internal override CellRecord LoadCell(int column)
    {
        CellRecord cell = base.LoadCell(column);
        if (cell == null)
        {
            return null;
        }
        // Non-shape cells are cast to TextCell, so each record here is expected to be one of the
        // two kinds.
        if (cell.IsShape())
        {
            this.AdjustShape(column, (ShapeCell)cell);
        }
        else
        {
            this.AdjustText(column, (TextCell)cell);
        }
        return cell;
    }

    private bool UpdateSize(int column, CellRecord cell, RowSource rows)
    {
        // With tracking off, nothing is recorded and false is returned.
        if (!this.IsSizeTrackingEnabled())
        {
            return false;
        }
        short current = GetRowSource().GetResult(column).GetSize();
        {
            short size = GetSize(cell);
            // Only a differing size is recorded; for example, a stored 20 against start 10 and end
            // 40 gives 30, which is set and reported as a change.
            if (current == size)
            {
                return false;
            }
            rows.SetSize(column, size);
            return true;
        }
    }

    private bool IsSizeTrackingEnabled()
    {
        return tabStopReader == null || !tabStopReader.HasSecondaryTable();
    }

    private static short GetSize(CellRecord cell)
    {
        // The difference is cast to short, so spans outside the short range wrap.
        return (short)(cell.GetEnd() - cell.GetStart());
    }

    private void AdjustText(int column, TextCell cell)
    {
        // Bounds are requested per column with the text length as the count; null or empty bounds
        // leave the cell untouched.
        BoundsInfo bounds = dataProvider.GetBounds((ushort)column, cell.GetText().Length, evalContext);
        if (bounds == null || bounds.IsEmpty())
        {
            return;
        }
        CellWriter.ApplyBounds(cell, bounds);
    }

    private void AdjustShape(int column, ShapeCell cell)
    {
        BoundsInfo bounds = dataProvider.GetBounds((ushort)column, cell.GetEntries().Count, evalContext);
        if (bounds == null || bounds.IsEmpty())
        {
            return;
        }
        // Each entry is offset by the bounds for its own position; then the shape's box is
        // measured again before the shape-level offset is applied.
        for (ushort position = 0; position < cell.GetEntries().Count; position++)
        {
            AdjustEntry(cell.GetEntries()[position], position, bounds);
        }
        this.UpdateShapeBounds(cell);
        ApplyShapeOffset(cell, bounds);
    }

    private void UpdateShapeBounds(ShapeCell cell)
    {
        LayoutState3 state = new LayoutState3();
        // MeasureShape fills the state with a freshly created TransformMatrix, and the four
        // resulting edges are narrowed to short.
        this.MeasureShape(cell, state, new TransformMatrix());
        cell.SetLeft((short)state.GetBounds().GetLeft());
        cell.SetTop((short)state.GetBounds().GetTop());
        cell.SetRight((short)state.GetBounds().GetRight());
        cell.SetBottom((short)state.GetBounds().GetBottom());
    }

    private static void ApplyShapeOffset(ShapeCell cell, BoundsInfo bounds)
    {
        // Shape-level offsets use the two slots just past the entries, count and count + 1; for
        // example, 3 entries use slots 3 and 4. The vertical value is added to the anchor and
        // stored as left.
        double horizontal = bounds.GetOffset((ushort)cell.GetEntries().Count, true);
        double vertical = bounds.GetOffset((ushort)(cell.GetEntries().Count + 1), true);
        cell.SetStart(NumberConverter.AddOffset(cell.GetStart(), horizontal));
        cell.SetLeft(NumberConverter.AddOffset(cell.GetAnchor(), vertical));
    }

    private static byte[] Serialize(CellRecord cell)
    {
        if (cell == null)
        {
            return EmptyBytes.Value;
        }
        // Each record is written through a BinaryWriter2 into a fresh MemoryStream and returned as
        // a byte array.
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            BinaryWriter2 writer = new BinaryWriter2(stream);
            cell.WriteTo(writer);
            return stream.ToArray();
        }
    }

    private static void AdjustEntry(CellEntry entry, ushort position, BoundsInfo bounds)
    {
        // Unpositioned entries are skipped; positioned ones change, and are refreshed, only when
        // either offset is non-zero by MathUtil.IsZero.
        if (!entry.IsPositioned())
        {
            return;
        }
        double horizontal = bounds.GetOffset(position, true);
        double vertical = bounds.GetOffset(position, false);
        if (!MathUtil.IsZero(horizontal) || !MathUtil.IsZero(vertical))
        {
            entry.SetColumn(NumberConverter.AddOffset(entry.GetColumn(), horizontal));
            entry.SetRow(NumberConverter.AddOffset(entry.GetRow(), vertical));
            entry.Refresh();
        }
    }

    protected override CellResult ComputeCell(Deferred<int> sourceRange, Deferred<int> targetRange, int column)
    {
        CellRecord cell = LoadCell(column);
        // The cell is written with remapped entry columns before the result is built, so the
        // writer stays in step with the column.
        this.WriteRemapped(sourceRange, targetRange, cell);
        CellResult result = GetRowSource().GetResult(column);
        if (this.IsSizeTrackingEnabled() && cell != null)
        {
            // With tracking on and a cell present, the result keeps its key but takes the cell's
            // current size.
            result = new CellResult(result.GetKey(), GetSize(cell));
        }
        return result;
    }

    private void WriteRemapped(Deferred<int> sourceRange, Deferred<int> targetRange, CellRecord cell)
    {
        if (cell == null)
        {
            GetWriter().WriteEmpty();
            return;
        }
        if (cell.IsShape())
        {
            foreach (CellEntry entry in ((ShapeCell)cell).GetEntries())
            {
                // Each shape entry's index is mapped from the source range to the target range and
                // stored as its column, narrowed to ushort.
                int mapped = BaseSheetWriter.MapIndex(sourceRange, targetRange, entry.GetIndex());
                entry.SetColumn((ushort)mapped);
            }
        }
        GetWriter().Write(Serialize(cell));
    }
}
