/// <summary>
/// Wraps one link definition from a workbook's link collection. It reports whether the link is DDE
/// or OLE, reads and rewrites its source text, and stores per-cell formulas on the link as
/// CellReference3 items. RemoveFromList and CanDelete find the link among the workbook's links by
/// reference. They then run a ReferenceScanner over the formula context, using bit masks to choose
/// which links and entries the DependencyContext looks at. SetLink must be called before the other
/// members, because link starts out null.
/// </summary>
sealed class DdeLinkItem
{
    /// <summary>
    /// Visitor that holds a DependencyContext. singleLink records whether it built its own context
    /// for one link or reuses a context from the caller.
    /// </summary>
    private sealed class ReferenceScanner : Visitor
    {
        private readonly bool singleLink;

        private readonly BinaryReader2 reader;

        private readonly DependencyContext context;

        private bool found;

        internal ReferenceScanner(Workbook3 workbook, int linkIndex)
        {
            singleLink = true;
            reader = workbook.GetFormulaContext().CreateReader();
            BitVectorBase linkMask = BitVectorBase.Create(workbook.GetLinks().Count);
            // Clears every bit, then sets only linkIndex: with 3 links and index 1 the mask reads
            // 0, 1, 0.
            linkMask.SetRange(0, linkMask.GetLength(), false);
            linkMask.SetBit(linkIndex, true);
            context = new DependencyContext(workbook, reader, linkMask, BitVectorBase.Create(workbook.GetEntries().Count));
        }

        internal ReferenceScanner(DependencyContext existingContext)
        {
            singleLink = false;
            reader = existingContext.GetReader();
            context = existingContext;
        }
    }

    private WorkbookHost owner;

    private NameDefinition link;

    internal DdeLinkItem(WorkbookHost fc)
    {
        owner = fc;
    }

    internal void SetLink(NameDefinition value)
    {
        link = value;
    }

    internal NameDefinition GetLink()
    {
        return link;
    }

    public DdeLinkType GetLinkType()
    {
        if (link.GetKind() == LinkKind.DDELink)
        {
            return DdeLinkType.DDE;
        }

        // Every kind other than DDELink is reported as OLE.
        return DdeLinkType.OLE;
    }

    public string GetItemName()
    {
        return link.GetName();
    }

    public void SetLinkAddress(string address)
    {
        link.SetSource(address, link.GetTopic(), Flags.None);
    }

    public string GetFormulaText()
    {
        if (link.GetKind() == LinkKind.DDELink)
        {
            string[] parts = link.GetParts();
            // DDE text is the first two parts joined by pooled separators. Other kinds are
            // rendered through the workbook's formula context.
            return parts[0] + StringPool.Lookup(-187699752) + parts[1] + StringPool.Lookup(-187812548);
        }

        return link.GetFormula(owner.GetWorkbook().GetFormulaContext());
    }

    public void SetLinkText(string text)
    {
        if (link.GetKind() == LinkKind.DDELink)
        {
            // Expects "source|topic!item", and parts[1] must exist, so text without '|' throws
            // IndexOutOfRangeException. "app|sheet!A1" sets source "app" and topic "sheet". With
            // no '!' after the bar, nothing changes.
            string[] parts = text.Split('|');
            int separator = parts[1].LastIndexOf('!');
            if (separator != -1)
            {
                link.SetSource(parts[0], parts[1].Substring(0, separator));
            }
        }
        else
        {
            link.SetSource(text, link.GetTopic(), Flags.None);
        }
    }

    /// <summary>
    /// Splits an optional sheet prefix off cellName and parses the formula against a reference to
    /// that cell. The reference replaces any item with the same sheet and a case-insensitively
    /// equal name; otherwise it is appended. Example: "'My Sheet'!B2" gives the sheet name My
    /// Sheet, looked up with IndexOfSheet, and the cell name B2.
    /// </summary>
    public void SetFormula(string cellName, string formula)
    {
        int separator = cellName.LastIndexOf('!');
        string sheetName = null;
        int sheetIndex = -1;
        if (separator != -1)
        {
            sheetName = cellName.Substring(0, separator);
            if (sheetName[0] == '\'')
            {
                // Drops the first and last characters, taking the name to be wrapped in single
                // quotes.
                sheetName = sheetName.Substring(1, sheetName.Length - 2);
            }

            sheetIndex = link.IndexOfSheet(sheetName);
            cellName = cellName.Substring(separator + 1);
        }

        // A null or empty formula returns here after the name is parsed, leaving the items
        // unchanged.
        if (formula == null || formula.Length == 0)
        {
            return;
        }

        if (formula[0] == '=')
        {
            formula = formula.Substring(1);
        }

        CellReference3 reference = new CellReference3(link);
        reference.SetName(cellName);
        // Stored sheet indices are one above IndexOfSheet's result, so a cell with no sheet prefix
        // uses 0.
        reference.SetSheetIndex(sheetIndex + 1);
        FormulaParser parser = new FormulaParser(owner.GetWorkbook().GetFormulaContext(), ParseMode2.Normal, false);
        parser.SetPosition(reference.Position);
        reference.SetFormula(parser, formula);
        for (int i = 0; i < link.GetItems().Count; i++)
        {
            CellReference3 existing = (CellReference3)link.GetItems()[i];
            if (existing.GetSheetIndex() == sheetIndex + 1 && string.Compare(existing.GetName(), cellName, true) == 0)
            {
                link.GetItems()[i] = reference;
                return;
            }
        }

        link.GetItems().Add(reference);
    }

    public bool RemoveFromList()
    {
        LinkCollection links = owner.GetWorkbook().GetLinks();
        int index = -1;
        for (int i = 0; i < links.Count; i++)
        {
            // Matched by reference, not by equality.
            if ((object)links[i] == link)
            {
                index = i;
                break;
            }
        }

        if (index == -1)
        {
            return false;
        }

        ReferenceScanner scanner = new ReferenceScanner(owner.GetWorkbook(), index);
        owner.GetWorkbook().GetFormulaContext().Accept(scanner);
        return scanner.GetResult();
    }

    /// <summary>
    /// Finds the link by reference, searching from the end, and returns false if it is absent; with
    /// no entries it defers to RemoveFromList. Otherwise it first marks each entry whose formula,
    /// scanned with only this link's bit set, leaves a reference in the context. If any are marked,
    /// it clears the link bit, sets the marked entries' bits and rescans the unmarked entries,
    /// returning true at the first that reports a reference. The link bit is then restored, and a
    /// scanner reusing the context gives the final answer.
    /// </summary>
    public bool CanDelete()
    {
        LinkCollection links = owner.GetWorkbook().GetLinks();
        int index = links.Count - 1;
        while (index > -1 && (object)links[index] != link)
        {
            index--;
        }

        if (index < 0)
        {
            return false;
        }

        EntryCollection13 entries = owner.GetWorkbook().GetEntries();
        if (entries.Count < 1)
        {
            return RemoveFromList();
        }

        BinaryReader2 reader = owner.GetWorkbook().GetFormulaContext().CreateReader();
        BitArrayBase entryMask = BitArrayBase.Create(entries.Count);
        BitArrayBase linkMask = BitArrayBase.Create(links.Count);
        linkMask.SetAllBits(false);
        DependencyContext context = new DependencyContext(owner.GetWorkbook(), reader, (BitVectorBase)linkMask, (BitVectorBase)entryMask);
        linkMask.SetBit(index, true);
        entryMask.SetAllBits(false);
        BitArrayBase hits = BitArrayBase.Create(entryMask.GetLength());
        for (int i = 0; i < entryMask.GetLength(); i++)
        {
            byte[] data = entries[i].Formula.Data;
            // Entries without formula data are skipped in both passes.
            if (data == null)
            {
                continue;
            }

            reader.Load(data, 0, -1);
            context.Reset();
            // An entry counts only when Scan returns false and the context then reports a
            // reference. Reset runs before each scan so one entry's result cannot carry into the
            // next.
            if (!reader.Scan((IFeatureFlags)context) && context.HasReference())
            {
                hits[i] = true;
            }
        }

        if (hits.HasAnySet())
        {
            linkMask.SetBit(index, false);
            for (int i = entryMask.GetLength() - 1; i > -1; i--)
            {
                if (hits[i])
                {
                    entryMask.SetBit(i, true);
                }
            }

            for (int j = 0; j < entryMask.GetLength(); j++)
            {
                if (!hits[j])
                {
                    byte[] otherData = entries[j].Formula.Data;
                    if (otherData == null)
                    {
                        continue;
                    }

                    reader.Load(otherData, 0, -1);
                    context.Reset();
                    if (!reader.Scan((IFeatureFlags)context) && context.HasReference())
                    {
                        return true;
                    }
                }
            }

            linkMask.SetBit(index, true);
        }

        ReferenceScanner scanner = new ReferenceScanner(context);
        owner.GetWorkbook().GetFormulaContext().Accept(scanner);
        return scanner.GetResult();
    }
}
