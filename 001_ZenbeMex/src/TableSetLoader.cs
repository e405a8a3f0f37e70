/// <summary>
/// Reads up to three tables from a binary reader, at the offsets and lengths held in the helper's
/// file info. When the helper reports no tables, all three keep the empty state set by their field
/// initializers.
/// </summary>
internal sealed class TableSetLoader
{
    internal ItemRecord2 ListTable = new ItemRecord2(0);
    internal PathTableData PathTable = new PathTableData();
    internal StringListRecord StyleTable = new StringListRecord();
    internal TableSetLoader(CompatHelper helper, System.IO.BinaryReader reader)
    {
        if (!helper.HasTables)
        {
            return;
        }
        // A table is read only when its range has a positive length; otherwise it stays in its
        // initial empty state.
        if (helper.FileInfo.ListTableRange.Length > 0)
        {
            ListTable.ReadEntries(reader, helper.FileInfo.ListTableRange);
        }
        if (helper.FileInfo.PathTableRange.Length > 0)
        {
            PathTable.Read(reader, helper.FileInfo.PathTableRange.Offset, helper.FileInfo.PathTableRange.Length);
        }
        if (helper.FileInfo.StyleTableRange.Length > 0)
        {
            StyleTable.Read(reader, helper.FileInfo.StyleTableRange.Offset, helper.FileInfo.StyleTableRange.Length);
        }
    }
}
