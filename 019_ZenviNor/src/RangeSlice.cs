/*
 * Selects list elements by start, end and step, in the manner of Python slicing. Missing bounds
 * get defaults, negative bounds count back from the end, and bounds are clamped before iterating.
 * ApplySlice does this for each input item that is an ItemList. Other items and empty selections
 * are either skipped or reported by an exception, depending on the diagnostics sink.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class RangeSlice : SliceBase {
    private int? _range_startIndex;
    private int? _range_endIndex;
    private int? _range_increment;

    public int? GetStartIndex() {
        return _range_startIndex;
    }

    public void SetStartIndex(int? value) {
        _range_startIndex = value;
    }

    public int? GetEndIndex() {
        return _range_endIndex;
    }

    public void SetEndIndex(int? value) {
        _range_endIndex = value;
    }

    public int? GetStepSize() {
        return _range_increment;
    }

    public void SetStepSize(int? value) {
        _range_increment = value;
    }

    public override IEnumerable<SliceItem> ApplySlice(SliceItem current, IEnumerable<SliceItem> items, DiagnosticSink diagnostics) {
        // Because this is an iterator, the check runs on the first MoveNext rather than when
        // ApplySlice is called.
        if (GetStepSize() == 0) {
            throw new RecalveRixception(StringTable.edrd(-1250311871));
        }
        foreach (SliceItem item in items) {
            ItemList list = item as ItemList;
            if (list != null) {
                int stepSize = GetStepSize() ?? 1;
                // Defaults depend on direction. With 5 items and step -2, start is 4 and end is
                // -1, which yields indices 4, 2 and 0.
                int start = GetStartIndex() ?? (stepSize <= 0 ? list.Count - 1 : 0);
                int end = GetEndIndex() ?? (stepSize <= 0 ? -1 : list.Count);
                // A null start compares false here, so only explicit negatives are shifted. For
                // example, start -2 on 5 items becomes 3.
                if (GetStartIndex() < 0) {
                    start = list.Count + start;
                }
                if (GetEndIndex() < 0) {
                    end = list.Count + end;
                }
                // With step 1 on 5 items, start -10 becomes -5 and is then raised to 0. With a
                // negative step, a start that stays negative gives an empty range.
                start = Math.Max(start, stepSize <= 0 ? int.MinValue : 0);
                start = Math.Min(start, stepSize <= 0 ? list.Count - 1 : list.Count);
                // End is kept between -1 and Count, so a descending walk can reach index 0.
                end = Math.Max(end, -1);
                end = Math.Min(end, list.Count);
                bool ascending = stepSize > 0;
                if (IsInRange(start, end, ascending)) {
                    for (int index = start; IsInRange(index, end, ascending); index += stepSize) {
                        yield return list[index];
                    }
                } else if (diagnostics != null && diagnostics.cphb()) {
                    string startText = GetStartIndex().HasValue
                        ? GetStartIndex().GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                        : StringTable.edrd(-1250802912);
                    string endText = GetEndIndex().HasValue
                        ? GetEndIndex().GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                        : StringTable.edrd(-1250802912);
                    throw new RecalveRixception(MessageFormatter.eblc(StringTable.edrd(-1250311844), CultureInfo.InvariantCulture, startText, endText));
                }
            } else if (diagnostics != null && diagnostics.cphb()) {
                // An item that is not an ItemList follows the same rule, and the exception message
                // includes its runtime type name.
                throw new RecalveRixception(MessageFormatter.eblc(StringTable.edrd(-1250310511), CultureInfo.InvariantCulture, item.GetType().Name));
            }
        }
    }

    /// <summary>
    /// The comparison is strict, so end is exclusive in both directions.
    /// </summary>
    private bool IsInRange(int index, int end, bool ascending) {
        if (ascending) {
            return index < end;
        }
        return index > end;
    }
}
