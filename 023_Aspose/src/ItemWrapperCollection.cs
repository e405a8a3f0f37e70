/// <summary>
/// Builds one ArcCommandSlot for each item of the base record, and every item must be an
/// ArcCommand.
/// </summary>
internal sealed class ItemWrapperCollection : ItemCollectionBase
{
    internal ItemWrapperCollection(OperationDispatcher dispatcher,
                                   ChannelOptions options)
        : base(dispatcher,
               options)
    {
    }

    protected override void CreateItems()
    {
        this.slots = new ChannelSlot[record.GetItems().Count];
        for (int i = 0; i < record.GetItems().Count; i++)
        {
            // Any other item throws ProcessingException2 naming the record kind, and the later
            // slots stay unfilled.
            ArcCommand command = record.GetItems()[i] as ArcCommand;
            if (command == null)
            {
                throw new ProcessingException2(string.Format(ResourceCache.Lookup(596729880), record.GetKind()));
            }

            this.slots[i] = new ArcCommandSlot(command);
        }
    }
}
