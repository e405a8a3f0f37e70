/// <summary>
/// Handles a block-related record whose sub-header is a single bit and whose XRef state adds an
/// integer only when false; the writers emit false and 0 to match. ReadExtraData resolves the block
/// handler and links each entry to an end block. For code 3 entries with a nonzero handle, it
/// passes the handler's block entity to the referenced object, skipping block-name types and
/// missing handlers.
/// </summary>
internal class CadLayerTableReader : BitmapPreviewBlock
{
    protected override void ReadSubHeader()
    {
        this.ReadBit();
    }

    protected override void WriteSubHeader()
    {
        this.reader.WriteFlag(false);
    }

    protected override void ApplyXRefState(bool value)
    {
        if (!value)
        {
            this.ReadInt();
        }
    }

    protected override void WriteXRefState(bool value)
    {
        if (!value)
        {
            this.reader.WriteInteger(0);
        }
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        CadBlockNameHandler blockHandler = ResolveBlock(entities);
        if (blockHandler != null)
        {
            ApplyBlockProperties(blockHandler);
        }
        foreach (HandleEntry entry in GetEntities())
        {
            LinkEndBlock(entities, entry, blockHandler);
            if (entry.GetCode() == 3 && entry.GetHandle() != 0L)
            {
                DwgObjectReader target = entities.FindByHandle(entry.GetHandle());
                if (!(target is CadBlockNameHandler) && !(target is BlockNameObject) && target != null && blockHandler != null)
                {
                    target.ReadBlockEntity(blockHandler.GetBlockEntity());
                }
            }
        }
    }
}
