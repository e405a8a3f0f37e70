/// <summary>
/// Builds one matcher per child of the element, binding each Group child to a ChildBinding with the
/// stored factory provider. A Group child that is not an ItemGroup5 throws DwfFormatException. A
/// child of any other kind throws ChildTypeException, naming the element kind and the child's kind.
/// </summary>
internal sealed class ItemListBuilder : SelectableFilter
{
	private IFactoryProvider factoryProvider;

	internal ItemListBuilder(ElementBase element, EntityHandle2 handle, IFactoryProvider provider)
		: base(element, handle)
	{
		factoryProvider = provider;
	}

	protected override void EnsureChildren()
	{
		ItemGroup5 itemGroup = default(ItemGroup5);
		children = new IMatcher[element.GetChildren().Count];
		for (int i = 0; i < element.GetChildren().Count; i++)
		{
			if (element.GetChildren()[i].GetElementSize() == ElementKind.Group)
			{
				itemGroup = element.GetChildren()[i] as ItemGroup5;
				if (itemGroup == null)
				{
					throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716403), element.GetKind()));
				}
				children[i] = new ChildBinding(itemGroup, element, settings, factoryProvider);
			}
			else
			{
				throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923716431), element.GetKind(), element.GetChildren()[i].GetElementSize()));
			}
		}
	}
}
