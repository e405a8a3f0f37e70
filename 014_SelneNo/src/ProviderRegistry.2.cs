/// <summary>
/// Holds five list-valued fields and registers each one in the inherited entries collection as an
/// ActionBinding. A binding holds a boxed getter, a setter that casts the incoming object back to
/// the field's exact list type, that type, and two names from the string table. Name-based code
/// reads and writes the fields through these bindings, while typed callers use the public getter
/// and setter pairs; both routes act on the same fields. A value of any other type makes the
/// binding setter throw InvalidCastException, while null passes the cast and clears the field.
/// </summary>
internal sealed class ProviderRegistry : PropertyContainer
{
	private ItemLists<PropertyBindingSet2> heyProvider;

	private ItemLists<BindableSettings> anwProvider;

	private ItemLists<PropertyBag> glhProvider;

	private ItemLists<PropertyBindingHost> ayeProvider;

	private ItemLists<ItemPairProxy> jrpProvider;

	public ProviderRegistry()
	{
		entries.Add(new ActionBinding(new ValueFactory<object>(GetHeyProviderObject), new System.Action<object>((object value) => { SetHeyProvider((ItemLists<PropertyBindingSet2>)value); }), typeof(ItemLists<PropertyBindingSet2>), new string[] { StringTable.GetString(1522739092), StringTable.GetString(1522928618) }));
		entries.Add(new ActionBinding(new ValueFactory<object>(GetAnwProviderObject), new System.Action<object>(SetAnwProviderObject), typeof(ItemLists<BindableSettings>), new string[] { StringTable.GetString(1522739098), StringTable.GetString(1522683104) }));
		entries.Add(new ActionBinding(new ValueFactory<object>(GetGlhProviderObject), new System.Action<object>(SetGlhProviderObject), typeof(ItemLists<PropertyBag>), new string[] { StringTable.GetString(1522738805), StringTable.GetString(1522687968) }));
		entries.Add(new ActionBinding(new ValueFactory<object>(GetAyeProviderObject), new System.Action<object>(SetAyeProviderObject), typeof(ItemLists<PropertyBindingHost>), new string[] { StringTable.GetString(1522738785), StringTable.GetString(1522738390) }));
		entries.Add(new ActionBinding(new ValueFactory<object>(() => { return GetJrpProvider(); }), new System.Action<object>(SetJrpProviderObject), typeof(ItemLists<ItemPairProxy>), new string[] { StringTable.GetString(1522738777), StringTable.GetString(1522738762) }));
	}

	public ItemLists<PropertyBindingSet2> GetHeyProvider()
	{
		return heyProvider;
	}

	public void SetHeyProvider(ItemLists<PropertyBindingSet2> value)
	{
		heyProvider = value;
	}

	public ItemLists<BindableSettings> GetAnwProvider()
	{
		return anwProvider;
	}

	public void SetAnwProvider(ItemLists<BindableSettings> value)
	{
		anwProvider = value;
	}

	public ItemLists<PropertyBag> GetGlhProvider()
	{
		return glhProvider;
	}

	public void SetGlhProvider(ItemLists<PropertyBag> value)
	{
		glhProvider = value;
	}

	public ItemLists<PropertyBindingHost> GetAyeProvider()
	{
		return ayeProvider;
	}

	public void SetAyeProvider(ItemLists<PropertyBindingHost> value)
	{
		ayeProvider = value;
	}

	public ItemLists<ItemPairProxy> GetJrpProvider()
	{
		return jrpProvider;
	}

	public void SetJrpProvider(ItemLists<ItemPairProxy> value)
	{
		jrpProvider = value;
	}

	private object GetHeyProviderObject()
	{
		return GetHeyProvider();
	}

	private object GetAnwProviderObject()
	{
		return GetAnwProvider();
	}

	private void SetAnwProviderObject(object value)
	{
		SetAnwProvider((ItemLists<BindableSettings>)value);
	}

	private object GetGlhProviderObject()
	{
		return GetGlhProvider();
	}

	private void SetGlhProviderObject(object value)
	{
		SetGlhProvider((ItemLists<PropertyBag>)value);
	}

	private object GetAyeProviderObject()
	{
		return GetAyeProvider();
	}

	private void SetAyeProviderObject(object value)
	{
		SetAyeProvider((ItemLists<PropertyBindingHost>)value);
	}

	private void SetJrpProviderObject(object value)
	{
		SetJrpProvider((ItemLists<ItemPairProxy>)value);
	}
}
