/*
 * A named cell entry that writes one row and returns the next row index. Column 4 gets a pooled
 * label, column 5 gets the worksheet's opo() when bksn() returns a worksheet, column 6 is left
 * empty, and columns 7 and 8 get the short and full names with any leading bracketed prefix
 * removed.
 */
using System;
internal sealed class QualifiedNameEntry : CellEntry
{
    internal string ShortName;
    internal string FullName;
    internal bool IsExpanded;
    internal bool IsHidden;
    [System.Runtime.CompilerServices.SpecialName]
    public override ItemKind3 GetKind()
    {
        return ItemKind3.QualifiedName;
    }
    public string GetFullName()
    {
        return FullName;
    }
    public string GetShortName()
    {
        return ShortName;
    }
    internal override int WriteCells(Worksheet2 sheet, int rowIndex, ExportRequest request)
    {
        Row row = sheet.aify()[rowIndex];
        bksq(row);
        int i = 4;
        row[i++].toq(StringPool.Lookup(-188064702));
        Worksheet3 worksheet = bksn();
        if (worksheet != null)
        {
            row[i].toq(worksheet.opo());
        }
        i++;
        i++;
        row[i++].toq(StripPrefix(GetShortName()));
        row[i++].toq(StripPrefix(GetFullName()));
        return rowIndex + 1;
    }
    private string StripPrefix(string name)
    {
        // '[x]Name' becomes 'Name'. Names that don't start with '[' or contain no ']' are returned
        // unchanged.
        if (!string.IsNullOrEmpty(name) && name.IndexOf(']') != -1 && name[0] == '[')
        {
            return name.Substring(1 + name.IndexOf(']'));
        }
        return name;
    }
}
