/*
 * Ordered collection of RangeListRecord items that belong to one worksheet, each built from a
 * formula string plus a range or a range list. The add methods append an item and return its
 * index. All of them except Add reject a null formula with FormulaException. RemoveDuplicates and
 * CopyFrom both rely on the record's afzm overloads.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class OutlineSettings : CollectionBase
{
    [TrackedAttribute]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Worksheet3 worksheet;

    internal OutlineSettings(Worksheet3 sheet)
    {
        worksheet = sheet;
    }

    internal void RemoveDuplicates()
    {
        // Scanning from the end keeps indices valid after RemoveAt and keeps the last record for
        // each afzm() key, so keys A, B, A lose index 0. With fewer than two records, nothing can
        // repeat.
        if (Count >= 2)
        {
            Hashtable hashtable = new Hashtable();
            for (int num = Count - 1; num >= 0; num--)
            {
                RangeListRecord record = this[num];
                if (hashtable[record.afzm()] != null)
                {
                    RemoveAt(num);
                    continue;
                }
                hashtable[record.afzm()] = record;
            }
        }
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public RangeListRecord this[int index] => (RangeListRecord)InnerList[index];

    public int AddNew(string formula, int firstRow, int firstColumn, int lastRow, int lastColumn)
    {
        if (formula == null)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056908));
        }
        // Only AddNew validates the bounds; AddWithTable and AddWithList take their ranges as
        // given.
        FormatUtilities.ValidateRange(firstRow, firstColumn, lastRow, lastColumn);
        CellRange6 range = default(CellRange6);
        range.bhlw = firstRow;
        range.bhly = firstColumn;
        range.bhlx = lastRow;
        range.bhlz = lastColumn;
        RangeListRecord value = new RangeListRecord(this, formula, range);
        InnerList.Add(value);
        return Count - 1;
    }

    internal int Add(RangeListRecord record)
    {
        InnerList.Add(record);
        return Count - 1;
    }

    internal int AddWithTable(string formula, CellRange6 range)
    {
        if (formula == null)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056908));
        }
        RangeListRecord value = new RangeListRecord(this, formula, range);
        InnerList.Add(value);
        return Count - 1;
    }

    internal int AddWithList(string formula, ArrayList ranges)
    {
        if (formula == null)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056908));
        }
        RangeListRecord value = new RangeListRecord(this, formula, ranges);
        InnerList.Add(value);
        return Count - 1;
    }

    internal void CopyFrom(OutlineSettings other)
    {
        InnerList.Clear();
        // Each record is rebuilt as a new RangeListRecord owned by this collection and filled from
        // the source through afzm(source), so the two collections share no record objects.
        for (int i = 0; i < other.Count; i++)
        {
            RangeListRecord source = other[i];
            RangeListRecord value = new RangeListRecord(this);
            value.afzm(source);
            InnerList.Add(value);
        }
    }
}
