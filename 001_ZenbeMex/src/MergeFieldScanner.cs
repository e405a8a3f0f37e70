/*
 * Walks the fields under a node and pairs region start and end merge fields into RegionMerger
 * entries, tracking nesting with a stack of open names. Only outermost regions are recorded: the
 * start field is remembered when the stack is empty, and a RegionMerger is added once the closing
 * field empties it again, so inner regions are checked for matching names but not stored. After
 * the walk, Finish rejects a region still open and any two recorded regions that overlap.
 * ScanFields drives this sequence and returns the collected list.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class MergeFieldScanner
{
    private Field regionStartField;

    private readonly System.Collections.Generic.Stack<string> openRegionNames = new System.Collections.Generic.Stack<string>();

    private readonly MergeEntryList regions = new MergeEntryList();

    public MergeFieldScanner()
    {
    }

    internal bool Visit(Field field, Field followingField)
    {
        // Fields classified as None are skipped and reported with false; a kind outside the three
        // handled cases throws.
        switch (FieldKinds.bgmc(field))
        {
            case FieldKind5.None:
                return false;
            case FieldKind5.RegionStart:
                this.OpenRegion(((FieldMergeField)field).FieldNameNoPrefix, field);
                return true;
            case FieldKind5.RegionEnd:
                this.CloseRegion(((FieldMergeField)field).FieldNameNoPrefix, field, followingField);
                return true;
        }
        throw new System.InvalidOperationException();
    }

    private void OpenRegion(string name, Field startField)
    {
        if (!HasOpenMerge())
        {
            regionStartField = startField;
        }
        openRegionNames.Push(name);
    }

    private void CloseRegion(string name, Field endField, Field followingField)
    {
        if (!HasOpenMerge())
        {
            throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076974670), name));
        }
        string openName = openRegionNames.Pop();
        // An end must close the most recently opened region; a mismatch, compared through
        // StringHelper.brpv, throws with both names.
        if (!StringHelper.brpv(name, openName))
        {
            throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076974601), name, openName));
        }
        if (HasOpenMerge())
        {
            return;
        }
        RegionMerger region = new RegionMerger(name, regionStartField, endField, followingField);
        regions.ccdj(region);
    }

    internal void Finish()
    {
        CheckNoOpenRegions();
        CheckNoOverlappingRegions();
    }

    private void CheckNoOpenRegions()
    {
        if (!HasOpenMerge())
        {
            return;
        }
        string name = openRegionNames.Pop();
        throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076975018), name));
    }

    private void CheckNoOverlappingRegions()
    {
        // Each pair with j greater than i is tested once, so the first overlapping pair found
        // throws.
        for (int i = 0; i < regions.ccdl(); i++)
        {
            RegionMerger first = regions[i];
            for (int j = i + 1; j < regions.ccdl(); j++)
            {
                RegionMerger second = regions[j];
                if (!RegionMerger.RegionsOverlap(first, second))
                {
                    continue;
                }
                throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076974965), first.GetName(), second.GetName()));
            }
        }
    }

    internal static MergeEntryList ScanFields(Node node)
    {
        MergeFieldScanner scanner = new MergeFieldScanner();
        foreach (Field field in DocumentVisitor2.akef(node))
        {
            // No following field is passed here, so each RegionMerger built during this scan gets
            // null for it.
            scanner.Visit(field, null);
        }
        scanner.Finish();
        return scanner.regions;
    }

    internal bool HasOpenMerge()
    {
        return openRegionNames.Count > 0;
    }

    internal System.Collections.Generic.IEnumerable<RegionMerger> GetEntries()
    {
        return regions;
    }
}
