/*
 * Holds layout state for one sheet: an inclusive column range from FirstIndex to LastIndex, scale
 * factors, and lists of cursors, markers and annotations. ComputePoints turns each index in the
 * range into a ReadCursor. It uses the sheet's stored column info when there is any and the
 * default width otherwise, and keeps only cursors not marked complete, both in order and keyed by
 * index. Dispose sets the references to null, so calls made after it find null lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class NoteTracker : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CellRange8 Theme;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SpreadsheetWriter2 writer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TextMeasurer Transform;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    internal Worksheet3 chart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double[] Scales;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double MinValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double MaxValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int FirstIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int LastIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int StartOffset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ArrayList Points;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Hashtable PointsByIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal List<PageCacheStore> Markers;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal List<LayoutCalculator> Annotations;

    internal NoteTracker(Worksheet3 sheet, SpreadsheetWriter2 writer)
    {
        this.Markers = new List<PageCacheStore>();
        this.Annotations = new List<LayoutCalculator>();
        this.Points = new ArrayList();
        this.PointsByIndex = new Hashtable();
        // Both scales start at 1.0; only Scales[0] is used below, as a factor on column widths.
        this.Scales = new double[] { 1.0, 1.0 };
        this.chart = sheet;
        this.Transform = new TextMeasurer(sheet.opi());
        this.writer = writer;
    }

    public void Dispose()
    {
        this.Markers = null;
        this.Annotations = null;
        this.Points = null;
        this.PointsByIndex = null;
        this.Scales = null;
        this.chart = null;
        this.Transform = null;
    }

    internal void ComputePoints()
    {
        // FirstIndex and LastIndex must be set before the call. PointsByIndex.Add throws on a key
        // that is already present, so each index can be added only once until the tables are
        // cleared.
        for (int i = this.FirstIndex; i <= this.LastIndex; i++)
        {
            ReadCursor cursor = this.GetCursor(i, this.chart);
            if (!cursor.IsComplete)
            {
                this.Points.Add(cursor);
                this.PointsByIndex.Add(i, cursor);
            }
        }
    }

    private ReadCursor CreateCursor(ColumnInfo2 column, Worksheet3 sheet)
    {
        ReadCursor cursor = new ReadCursor();
        cursor.Position = column.aarf();
        double width = sheet.opj().aies.qtv(column.aarf()) * this.Scales[0];
        cursor.Length = UnitConverter3.mtf(width);
        // When aarl holds, the cursor is marked complete with zero length, which makes
        // ComputePoints leave it out.
        if (column.aarl())
        {
            cursor.IsComplete = true;
            cursor.Length = 0;
        }
        return cursor;
    }

    private ReadCursor CreateDefaultCursor(int index, Worksheet3 sheet)
    {
        ReadCursor cursor = new ReadCursor();
        cursor.Position = index;
        cursor.Length = UnitConverter3.mtf(sheet.opj().aigq() * this.Scales[0]);
        return cursor;
    }

    private ReadCursor GetCursor(int index, Worksheet3 sheet)
    {
        // A negative result from bxny means there is no stored entry for this index, so the
        // default width is used instead.
        int num = sheet.opj().aihl().bxny(index);
        if (num < 0)
        {
            return this.CreateDefaultCursor(index, sheet);
        }
        ColumnInfo2 column = sheet.opj().aihl().bxnt(num);
        return this.CreateCursor(column, sheet);
    }

    internal void AddAnnotation(LabelLayout layout, CellRenderer2 renderer)
    {
        LayoutCalculator item = new LayoutCalculator(layout, renderer);
        this.Annotations.Add(item);
    }

    internal void AddMarker(PageCacheStore marker)
    {
        // When blrg holds, markers whose scale is exactly zero are dropped; otherwise every marker
        // is added.
        if (this.writer.document.blrg() && marker.scale == 0f)
        {
            return;
        }
        this.Markers.Add(marker);
    }
}
