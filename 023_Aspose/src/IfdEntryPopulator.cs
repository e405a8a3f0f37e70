/// <summary>
/// Builds one child per context item, wrapping each IfdNode with code 2 in an IfdItem. Any item
/// with another code, or with code 2 that is not an IfdNode, makes initialization throw with the
/// context flags in the message.
/// </summary>
internal sealed class IfdEntryPopulator : ValidatingNodeBase
{
  internal IfdEntryPopulator(StreamRecord record, ItemContext itemContext)
    : base(record, itemContext)
  {
  }

  protected override void InitializeChildren()
  {
    children = new Item5[context.GetItems().Count];
    for (int index = 0; index < context.GetItems().Count; index++)
    {
      if (context.GetItems()[index].Code() == 2)
      {
        IfdNode node = context.GetItems()[index] as IfdNode;
        if (node == null)
        {
          throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405641432), context.GetFlags()));
        }

        children[index] = new IfdItem(node, context);
        continue;
      }

      throw new MalformedDataException(string.Format(ResourceStrings.GetString(-1405641380), context.GetFlags(), context.GetItems()[index].Code()));
    }
  }
}
