/// <summary>
/// Fills the children array with one PaletteReferenceHandler per context entry, in entry order; an
/// entry whose type code isn't 2, or isn't a PaletteReferenceEntry, stops the build with an
/// exception naming the context's tag.
/// </summary>
internal sealed class NodeSlotBuilder : NodeVisitorBase
{
    internal NodeSlotBuilder(ItemSource2 source, ItemContext context) : base(source, context)
    {
    }

    protected override void InitializeChildren()
    {
        // Sized to the entry count so that children[i] pairs with entry i.
        this.children = new Item5[this.context.GetEntries().Count];

        for (int i = 0; i < this.context.GetEntries().Count; i++)
        {
            if (this.context.GetEntries()[i].GetEntryType() == 2)
            {
                PaletteReferenceEntry entry = this.context.GetEntries()[i] as PaletteReferenceEntry;
                if (entry == null)
                {
                    throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405641432), this.context.GetTag()));
                }
                this.children[i] = new PaletteReferenceHandler(entry, this.context);
            }
            else
            {
                throw new MalformedDataException(string.Format(ResourceStrings.GetString(-1405641380), this.context.GetTag(), this.context.GetEntries()[i].GetEntryType()));
            }
        }
    }
}
