/*
 * Fills the inherited array c with one IRecordReader per entry of coj.GetValues(), wrapping each
 * accepted value in an ItemAdapter2.
 */
using Aspose.Drawing;
internal sealed class ItemArrayBuilder : FlaggedTraversal
{
    internal ItemArrayBuilder(DirectoryEntry entry, ItemContext context) : base(entry, context)
    {
    }

    protected override void BuildItems()
    {
        c = new IRecordReader[coj.GetValues().Count];
        for (int i = 0; i < coj.GetValues().Count; i++)
        {
            // Only values whose d() returns 1 are accepted, and they must also be ItemSource;
            // otherwise the build stops with InvalidEntryException or ItemTypeException.
            if (coj.GetValues()[i].d() == 1)
            {
                ItemSource source = coj.GetValues()[i] as ItemSource;
                if (source == null)
                {
                    throw new InvalidEntryException(string.Format("{0} is incompatible with {1}", this.coj.GetTagId(), "InLine"));
                }
                c[i] = new ItemAdapter2(source, coj);
            }
            else
            {
                throw new ItemTypeException(string.Format("For {0} and {1}", coj.GetTagId(), coj.GetValues()[i].d()));
            }
        }
    }
}
