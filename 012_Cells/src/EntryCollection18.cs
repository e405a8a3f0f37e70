/// <summary>
/// Presents the defined names from the content as a format table with one extra slot just past
/// them. The name count is captured once at construction, so Count is that count plus one. Add
/// never grows the table; it only replaces the extra slot.
/// </summary>
sealed class EntryCollection18 : CellFormatTable2
{
    private readonly DefinedNameCollection2 definedNames;
    private readonly int baseCount;
    private CellFormat7 extraEntry;

    internal EntryCollection18(ContentList content)
    {
        definedNames = (DefinedNameCollection2)content.ayzn.apnn().bcxe();
        baseCount = definedNames.Count;
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public CellFormat7 GetEntry(int tp)
    {
        int idx = tp;
        if (idx == baseCount)
        {
            return extraEntry;
        }
        else if (idx > -1 && idx < baseCount)
        {
            return definedNames[idx];
        }
        // Negative or too-large indices fall back to defined name 15: with 20 names, GetEntry(20)
        // returns the extra slot and GetEntry(25) returns definedNames[15].
        return definedNames[15];
    }

    public void SetEntry(int index, CellFormat7 tp)
    {
        if (index == baseCount)
        {
            extraEntry = tp;
        }
        else if (index < baseCount)
        {
            this.definedNames.SetAt(index, tp);
        }
    }

    public CellFormat7 GetEntryByName(string name)
    {
        return definedNames.FindByName(name);
    }

    public int IndexOfName(string name)
    {
        return definedNames.IndexOfName(name);
    }

    public int IndexOfPosition(int index)
    {
        return definedNames.IndexOfId(index);
    }

    public int Count
    {
        get { return baseCount + 1; }
    }

    /// <summary>
    /// Overwrites any earlier extra entry and returns baseCount, its index, so two Adds keep only
    /// the second.
    /// </summary>
    public int Add(CellFormat7 cur)
    {
        extraEntry = cur;
        return baseCount;
    }

    /// <summary>
    /// desSheet is ignored; this defers to Add.
    /// </summary>
    public int AddWithContext(CellFormat7 ft, CopyContext desSheet)
    {
        CellFormat7 oldf = ft;
        int index = Add(oldf);
        return index;
    }

    /// <summary>
    /// Returns -1 and stores nothing.
    /// </summary>
    public int AddUnsupported(CellFormat7 cur, bool checkCell, CopyContext desSheet)
    {
        return -1;
    }
}
