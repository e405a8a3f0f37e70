/// <summary>
/// A non-collapsible list-item rule with a decoded keyword and the bottom-left border radius; its
/// default children are a one-item OptionList, and BuildChildren walks a chain of contexts, adding
/// one base-built child per context until the chain returns null.
/// </summary>
internal sealed class DefaultCollectionRule : IListItemBase2
{
	public override string GetKeyword()
	{
		return StringDecoder.DecodeString(312674507);
	}

	public override CssProperty GetRadiusProperty()
	{
		return CssProperty.BorderBottomLeftRadius;
	}

	public override bool IsCollapsible()
	{
		return false;
	}

	public override ValueBase BuildDefaultChildren()
	{
		return new OptionList(new ValueBase[]
		{
			ValueCatalog.StandardProperties.bvif
		});
	}

	public override ValueBase BuildChildren(Context2 doc, ParseContext objectModelContext)
	{
		OptionList result = new OptionList();
		while (doc != null)
		{
			result.Add(base.BuildChildren(doc, objectModelContext));
			doc = doc.__n3e50055970a61cd72dff2346();
		}
		return result;
	}
}
