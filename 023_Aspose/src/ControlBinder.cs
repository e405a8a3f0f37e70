/// <summary>
/// Fills children with one entry per context item, keeping the items' order. An item whose d()
/// returns 1 must also be a Tk, and it is wrapped in a gk built with the same context. Any other
/// item throws, so one bad item stops the whole build.
/// </summary>
internal sealed class ControlBinder : ValidatingNodeBase
{
	#region Constructors

	internal ControlBinder(StreamRecord record, ItemContext itemContext) : base(record, itemContext)
	{
	}

	#endregion
	#region Protected Methods

	protected override void InitializeChildren()
	{
		this.children = new Item5[context.GetItems().Count];

		for(int i=0;i<context.GetItems().Count;i++)
		{
			if (context.GetItems()[i].d() == 1)
			{
				Tk extension = context.GetItems()[i] as Tk;
				if (extension == null)
				{
					throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405641432), context.GetFlags()));
				}
				this.children[i] = new gk(extension, context);
			}
			else
			{
				throw new MalformedDataException(string.Format(ResourceStrings.GetString(-1405641380), context.GetFlags(), context.GetItems()[i].d()));
			}
		}
	}

	#endregion
}
