/*
 * Keeps named note items for a workbook, numbering each new one above the highest id present, and
 * copies values between the items and workbook ranges. The typed AddValue overloads replace an
 * item of the same name before appending; AddReference stores the cell text behind a reference
 * plus a companion item holding the reference itself. DetachAll pulls range values into items, and
 * LinkAll pushes item values out.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;

internal sealed class CellMap : ItemCollection16
{
    /// <summary>
    /// Resolves references for AddReference, DetachAll and LinkAll; it is not shown in debugger
    /// variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never), TrackedAttribute]
    private Workbook3 workbook;

    internal CellMap(Workbook3 calculationEngine)
    {
        this.workbook = calculationEngine;
    }

    /// <summary>
    /// Unlike the typed overloads it skips RemoveByName, so an existing item with the same name
    /// stays.
    /// </summary>
    internal NoteItem AddValue(string name, object value)
    {
        ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));

        return this.CreateAndAppend(ChunkKind.Custom, this.NextId(), name, value, false);
    }

    public NoteItem AddValue(string name, string value)
    {
        ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));
        this.RemoveByName(name);

        return this.CreateAndAppend(ChunkKind.Custom, this.NextId(), name, (object)value, false);
    }

    public NoteItem AddValue(string name, int value)
    {
        ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));
        this.RemoveByName(name);

        return this.CreateAndAppend(ChunkKind.Custom, this.NextId(), name, (object)value, false);
    }

    public NoteItem AddValue(string name, DateTime value)
    {
        ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));
        this.RemoveByName(name);

        return this.CreateAndAppend(ChunkKind.Custom, this.NextId(), name, (object)value, false);
    }

    public NoteItem AddValue(string name, bool value)
    {
        ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));
        this.RemoveByName(name);

        return this.CreateAndAppend(ChunkKind.Custom, this.NextId(), name, (object)value, false);
    }

    public NoteItem AddValue(string name, double value)
    {
        ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));
        this.RemoveByName(name);

        return this.CreateAndAppend(ChunkKind.Custom, this.NextId(), name, (object)value, false);
    }

    public NoteItem AddReference(string name, string value)
    {
        ValueHelpers.RequireNonEmpty(name, StringPool.Lookup(-187747854));
        this.RemoveByName(name);

        // If the bcvx().btyv lookup yields an entry with a range, the raw text of the cell at the
        // range's first column and row becomes the stored value; a null anywhere along the way
        // leaves the empty string.
        NameEntry a = this.workbook.bcvx().btyv(value);
        string v = string.Empty;

        if (a != null)
        {
            CellRange4 b = a.bjev();
            if (b != null)
            {
                CellEditor ps = b.army().opj().aigh(b.FirstColumn(), b.FirstRow());
                if (ps != null)
                {
                    v = ps.GetRawText();
                }
            }
        }

        NoteItem methodRecord = this.CreateAndAppend(ChunkKind.Custom, this.NextId(), name, (object)v, false);

        // The companion's id is the first item's raw flags with bit 24 set, so 5 becomes 16777221;
        // it holds the original reference string and passes true where the first item passes
        // false.
        int i = methodRecord.GetRawFlags() | 16777216;

        name = string.Concat(StringPool.Lookup(-188056845), methodRecord.GetRawFlags().ToString(), StringPool.Lookup(-187749589), i.ToString());

        this.CreateAndAppend(ChunkKind.Custom, i, name, (object)value, true);

        return methodRecord;
    }

    /// <summary>
    /// Copies range values into items, skipping summary items, items without a value and items
    /// whose FindValue resolves to no range.
    /// </summary>
    public void DetachAll()
    {
        NoteItem methodRecord = null;

        if (this.Count > 0)
        {
            foreach (NoteItem item in this)
            {
                methodRecord = item;

                if (!methodRecord.IsSummary())
                {
                    if (methodRecord.HasValue())
                    {
                        CellRange4 gcsrv = this.workbook.bcwy(methodRecord.FindValue());

                        if (gcsrv != null)
                        {
                            methodRecord.SetValue(gcsrv.GetValue());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of DetachAll: the same items are matched to ranges, but each item's value is written
    /// into its range.
    /// </summary>
    public void LinkAll()
    {
        NoteItem methodRecord = null;

        if (this.Count > 0)
        {
            foreach (NoteItem item in this)
            {
                methodRecord = item;

                if (!methodRecord.IsSummary())
                {
                    if (methodRecord.HasValue())
                    {
                        CellRange4 gcsrv = this.workbook.bcwy(methodRecord.FindValue());

                        if (gcsrv != null)
                        {
                            gcsrv.SetValue(methodRecord.GetValue());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts at 1 and returns one above the largest GetItemId, so an empty collection yields 2 and
    /// ids 3 and 7 yield 8; each call scans every item.
    /// </summary>
    private int NextId()
    {
        int num = 1;

        foreach (NoteItem current in this)
        {
            num = System.Math.Max(num, current.GetItemId());
        }

        return num + 1;
    }
}
