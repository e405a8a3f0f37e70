/// <summary>
/// Builds the iterators and registrars for one font's content. Primary items come from the tile
/// context's code blocks and all other items from the image header's entries, each chosen by its
/// numeric kind. Registrars are created lazily, one per owner, and then reused. Each registrar
/// receives this factory, as do the nested block iterator, item builder and block stream builder,
/// so they can create further iterators through it. Unknown kinds raise ChannelDataException with
/// the kind formatted into the message.
/// </summary>
internal sealed class ChannelReaderFactory : IIteratorFactory, IRegistrarFactory
{
    private FontFile font;
    private ContentVisitor primaryRegistrar;
    private ContentVisitor secondaryRegistrar;

    public ChannelReaderFactory(FontFile font)
    {
        this.font = font;
    }

    IAdvancingIterator IIteratorFactory.CreateIterator(ItemOwner owner, int index)
    {
        // Any owner other than Primary is served from the image header.
        if (owner == ItemOwner.Primary)
        {
            return this.CreateBlockIterator(index, owner);
        }

        return this.CreateHeaderIterator(index, owner);
    }

    public IRegistrar CreateRegistrar(ItemOwner owner)
    {
        if (owner == ItemOwner.Primary)
        {
            // The first call for an owner builds the visitor with that source's blend mode. Later
            // calls return the same instance, so any state it holds is shared by all callers.
            if (this.primaryRegistrar == null)
            {
                this.primaryRegistrar = new ContentVisitor(this.font.GetContent().GetTileContext().GetBlendMode(), owner, this);
            }

            return this.primaryRegistrar;
        }

        if (this.secondaryRegistrar == null)
        {
            this.secondaryRegistrar = new ContentVisitor(this.font.GetContent().GetImageHeader().GetBlendMode(), owner, this);
        }

        return this.secondaryRegistrar;
    }

    private IAdvancingIterator CreateBlockIterator(int index, ItemOwner owner)
    {
        TileContext context = this.font.GetContent().GetTileContext();
        CodeBlockItem item = context.GetCodeBlocks()[index];
        // Kinds 4 and 6 share one binder; any kind other than 1, 2, 4, 6 or 8 throws.
        switch (item.GetKind())
        {
            case 1:
                return new SingleBlockIterator(item, owner);
            case 2:
                return new PairBlockIterator(item, owner);
            case 4:
            case 6:
                return new ElementBinder(item, owner);
            case 8:
                return new NestedBlockIterator(item, owner, this);
            default:
                throw new ChannelDataException(string.Format(StringTable.DecodeString(2109589620), item.GetKind()));
        }
    }

    private IAdvancingIterator CreateHeaderIterator(int index, ItemOwner owner)
    {
        ImageHeader header = this.font.GetContent().GetImageHeader();
        EmptyPixelSource entry = header.GetEntries()[index];
        // Header entry kinds 1 through 6 each map to their own builder, and index must lie within
        // the entries array.
        switch (entry.GetKind())
        {
            case 1:
                return new LayerCollectionBuilder(entry, owner);
            case 2:
                return new IndexedEntryBuilder(entry, owner);
            case 3:
                return new ListEntryIterator(entry, owner);
            case 4:
                return new RangeEntryIterator(entry, owner);
            case 5:
                return new ItemBuilder(entry, owner, this);
            case 6:
                return new BlockStreamBuilder(entry, owner, this);
            default:
                throw new ChannelDataException(string.Format(StringTable.DecodeString(2109589620), entry.GetKind()));
        }
    }
}
