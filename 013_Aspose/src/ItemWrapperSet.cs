/// <summary>
/// Wraps each value of coj in an ItemAdapter, filling array c in value order.
/// </summary>
internal sealed class ItemWrapperSet : FlaggedTraversal
{
    internal ItemWrapperSet(DirectoryEntry entry, ItemContext context) : base(entry, context)
    {
    }

    protected override void CreateItems()
    {
        this.c = new IRecordReader[coj.GetValues().Count];
        for (int ar = 0; ar < coj.GetValues().Count; ar++)
        {
            ItemSource2 dr = coj.GetValues()[ar] as ItemSource2;
            // Any value that is not an ItemSource2 aborts the build with the tag id.
            if (dr == null)
            {
                throw new InvalidEntryException(string.Format(StringTable.d(2013331657), coj.GetTagId()));
            }

            this.c[ar] = new ItemAdapter(dr, coj);
        }
    }
}
