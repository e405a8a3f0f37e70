/// <summary>
/// Exposes the workbook's entry collection as a format table. It registers fonts and references and
/// notifies the context the first time an entry lands past the highest index seen so far.
/// initialCount and lastIndex are fixed from the collection's size at construction, so later
/// additions are measured against that starting size.
/// </summary>
internal sealed class CoreProperties : CellFormatTable2
{
    private readonly FormulaContext2 context;

    private readonly DefinedNameCollection2 entries;

    private readonly int initialCount;

    private int lastIndex;

    internal CoreProperties(FormulaContext2 context)
    {
        this.context = context;
        entries = (DefinedNameCollection2)(object)context.Host.Document.GetWorkbook().GetEntries();
        initialCount = entries.Count;
        lastIndex = initialCount - 1;
    }

    /// <summary>
    /// Example: with 5 initial entries, lastIndex starts at 4. After index 5 is added this still
    /// returns -1, and from index 6 on it returns 5.
    /// </summary>
    internal int GetBoundedCount()
    {
        if (lastIndex > initialCount)
        {
            return initialCount;
        }
        return -1;
    }

    public bool IsReadOnly()
    {
        return false;
    }

    public CellFormat7 GetRow(int index)
    {
        return entries.GetAt(index);
    }

    public void SetRow(int index, CellFormat7 format)
    {
        entries.SetAt(index, format);
    }

    public CellFormat7 GetRowByName(string name)
    {
        return entries.FindByName(name);
    }

    public int FindRowIndexByName(string name)
    {
        return entries.IndexOfName(name);
    }

    public int FindRowIndex(int id)
    {
        return entries.IndexOfId(id);
    }

    public int Count()
    {
        return entries.Count;
    }

    public int EnsureLoaded(CellFormat7 format)
    {
        int index = entries.Add(format);
        // An index at or below lastIndex means no new slot, so nothing is registered or announced.
        // The limit check runs after Add. Past it, the format worked on is the one stored at that
        // index, not the argument.
        if (index > lastIndex)
        {
            if (index >= context.Host.MaxCount)
            {
                throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-188052047));
            }
            lastIndex = index;
            format = entries.GetAt(index);
            FontSpec font = format.GetFont();
            if (font != null)
            {
                context.Resources.GetFonts().Register(font);
            }
            if (format.GetReferenceId() == 0)
            {
                string name = format.GetReferenceName();
                if (!string.IsNullOrEmpty(name))
                {
                    format.SetReferenceId(context.Resources.ResolveReference(name));
                }
            }
            context.OnFormatAdded(format, index);
        }
        return index;
    }

    public int EnsureLoadedWithOptions(CellFormat7 format, CopyContext copyContext)
    {
        return EnsureLoaded(format);
    }

    public int TryEnsureLoaded(CellFormat7 format, bool flag, CopyContext copyContext)
    {
        return -1;
    }
}
