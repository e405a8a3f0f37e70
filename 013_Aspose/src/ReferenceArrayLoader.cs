/// <summary>
/// Fills c with one ItemWrapper for each entry of coj.jnx(), keeping the same order. An entry that
/// is not a LoadableItem throws InvalidEntryException with coj.jnv() in the message, which leaves c
/// only partly filled.
/// </summary>
internal sealed class ReferenceArrayLoader : ItemLoaderBase
{
    internal ReferenceArrayLoader(ElementGroup2 group, ItemContext context) : base(group, context)
    {
    }

    protected override void LoadItems()
    {
        this.c = new IRecordReader[coj.jnx().Count];
        for (int index = 0; index < coj.jnx().Count; ++index)
        {
            LoadableItem item = coj.jnx()[index] as LoadableItem;
            // A null entry fails this check too, because the as cast yields null.
            if (item == null)
                throw new InvalidEntryException(string.Format(StringTable.d(2013331657), (object) coj.jnv()));
            this.c[index] = new ItemWrapper(item);
        }
    }
}
