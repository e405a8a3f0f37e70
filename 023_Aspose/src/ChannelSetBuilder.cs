/// <summary>
/// Builds one bk child per context item, at the same index. Every item must be an Mk, and any other
/// item aborts the build.
/// </summary>
internal sealed class ChannelSetBuilder : ValidatingNodeBase
{
    internal ChannelSetBuilder(StreamRecord record, ItemContext itemContext)
        : base(record, itemContext)
    {
    }

    protected override void InitializeChildren()
    {
        children = new Item5[context.GetItems().Count];
        for (int i = 0; i < context.GetItems().Count; i++)
        {
            if (!(context.GetItems()[i] is Mk item))
            {
                // The error message is formatted with the context's flags.
                throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405641432), context.GetFlags()));
            }
            children[i] = new bk(item, context);
        }
    }
}
