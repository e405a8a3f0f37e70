/*
 * Represents a CellEntry of category Value that holds a data kind, a range and flags, and writes
 * itself as one row of export output. WriteRow calls bksq on row b of aify(). It then fills column
 * 4 with the label from DescribeKind, column 5 with the opo name of bksn's result when that is not
 * null, and column 6 with a pooled prefix plus the range text. It returns b + 1, the next row
 * index.
 */
using System;

sealed class ValueItem : CellEntry
{
    internal ValueKind9 DataType = 0;
    internal bool IsFlagged = false;
    internal bool UseLongForm = false;
    internal bool IsExtended = false;
    internal CellRange6 Range = null;
    internal bool IsLocked = false;
    internal CellCollection Extras = null;

    [System.Runtime.CompilerServices.SpecialName]
    public override ItemKind3 Category()
    {
        return ItemKind3.Value;
    }

    public CellRange6 GetRange()
    {
        return Range;
    }

    public ValueKind9 GetDataType()
    {
        return DataType;
    }

    /// <summary>
    /// The collection is created on first use, owned by this item, and the same one is returned
    /// afterwards.
    /// </summary>
    public CellCollection GetExtras()
    {
        if (Extras == null)
            Extras = new CellCollection(this);
        return Extras;
    }
    internal override int WriteRow(Worksheet2 a, int b, ExportRequest f)
    {
        Row token = a.aify()[b];

        bksq(token);
        int str = 4;
        token[str++].toq(DescribeKind(GetDataType(), UseLongForm));
        Worksheet3 ptg = bksn();
        if (ptg != null)
            token[str].toq(ptg.opo());
        str++;
        string str1 = null;
        // Column kinds format bhlw and bhlx with bbza, row kinds format bhly and bhlz with bbyz,
        // and other kinds use bhmd. Range must be set, or each branch throws.
        switch (GetDataType())
        {
            case ValueKind9.Columns:
            case ValueKind9.RepeatedColumns:
                str1 = StringPool.Lookup(-187750150) + (DateConverter3.bbza(GetRange().bhlw) + StringPool.Lookup(-187745934) + DateConverter3.bbza(GetRange().bhlx));
                break;
            case ValueKind9.Rows:
            case ValueKind9.RepeatedRows:
                str1 = StringPool.Lookup(-187750150) + (DateConverter3.bbyz(GetRange().bhly) + StringPool.Lookup(-187745934) + DateConverter3.bbyz(GetRange().bhlz));
                break;
            default:
                str1 = StringPool.Lookup(-187750150) + Range.bhmd();
                break;
        }
        if (str1 != null)
            token[str].toq(str1);
        str++;
        return b + 1;
    }

    private static string DescribeKind(ValueKind9 b, bool d)
    {
        switch (b)
        {
            case ValueKind9.RepeatedColumns:
                {
                    // Only RepeatedColumns has two labels, and UseLongForm chooses between them.
                    if (d)
                        return StringPool.Lookup(-188065109);
                    else
                        return StringPool.Lookup(-188065059);
                }
            case ValueKind9.Columns:
                return StringPool.Lookup(-188065094);
            case ValueKind9.RepeatedRows:
                return StringPool.Lookup(-188065131);
            case ValueKind9.Rows:
                return StringPool.Lookup(-188064415);
            default:
                return StringPool.Lookup(-188064387);
        }
    }
}
