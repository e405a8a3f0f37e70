/// <summary>
/// Fills the block from an ItemTable: each non-null item below context.cshn() is set with its mark
/// flag, and every SetProperty, later ones included, unlocks that index in the table.
/// </summary>
internal class ConverterBase : DeclarationBlock
{
	private ItemTable items;

	public ConverterBase(ItemTable itemTable, ParseContext context)
	  : base(context)
	{
		// Must come before the loop, because the SetProperty override called there uses items.
		items = itemTable;

		var num = context.cshn();

		for (int index = 0; index < num; index++)
		{
			var value = itemTable.GetItem(index);
			if (value != null)
			{
				var isMarked = itemTable.IsMarked(index);
				SetProperty(index, value, isMarked);
			}
		}
	}

	public override void SetProperty(int index, ValueBase value, bool flag)
	{
		base.SetProperty(index, value, flag);
		items.SetLocked(index, false);
	}
}
