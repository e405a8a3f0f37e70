using System;

/// <summary>
/// Describes a style record that is made of an owner and optional parts.
/// </summary>
internal sealed partial class StyleDescriptor : DocumentHandleBase
{
	/// <summary>
	/// Only the owner is required, and a null owner throws. A null layout or name stays null, which
	/// marks that optional part as absent.
	/// </summary>
	public StyleDescriptor(ArgumentWrapper owner, BigNumber2 layout, Catalog flags, FontSource2 primaryStyle, string name, FontSource2 secondaryStyle)
	{
		this.owner = owner ?? throw new ArgumentNullException(StringTable.cgza(1246088495));
		this.layout = layout == null ? null : new IntegerValue(layout);
		this.flags = flags;
		this.primaryStyle = primaryStyle;
		this.name = name == null ? null : new DateNode(name, true);
		this.secondaryStyle = secondaryStyle;
	}

	/// <summary>
	/// Returns null for null and the same instance when given a descriptor. Any other object is
	/// parsed into a new one.
	/// </summary>
	public static StyleDescriptor FromObject(object obj)
	{
		if (obj == null)
			return null;

		StyleDescriptor descriptor = obj as StyleDescriptor;
		if (descriptor != null)
			return descriptor;

		return new StyleDescriptor(ValueList2.brye(obj));
	}

	public static StyleDescriptor Create(ValueSource2 obj, bool explicitly)
	{
		return new StyleDescriptor(ValueList2.brye(obj, explicitly));
	}

	public static StyleDescriptor CreateAlternate(ValueSource2 obj, bool explicitly)
	{
		return new StyleDescriptor(ValueList2.bryf(obj, explicitly));
	}

	public ArgumentWrapper GetOwner()
	{
		return owner;
	}

	public BigNumber2 GetLayout()
	{
		// Absent optional parts make these getters return null.
		return layout?.dbxk();
	}

	public Catalog GetFlags()
	{
		return flags;
	}

	public FontSource2 GetPrimaryStyle()
	{
		return primaryStyle;
	}

	public string GetName()
	{
		return name?.zfd();
	}

	public FontSource2 GetSecondaryStyle()
	{
		return secondaryStyle;
	}

	public override Asn1Object GetDataHandle()
	{
		// The order and the tag numbers 0 to 4 fix the encoded layout, with the untagged owner
		// first. The flag is true only for the two style parts.
		ItemList items = new ItemList(6);
		items.acer((DocumentHandleBase)owner);
		items.acer(false, 0, (DocumentHandleBase)layout);
		items.acer(false, 1, (DocumentHandleBase)flags);
		items.acer(true, 2, (DocumentHandleBase)primaryStyle);
		items.acer(false, 3, (DocumentHandleBase)name);
		items.acer(true, 4, (DocumentHandleBase)secondaryStyle);
		return new ItemList2(items);
	}

	readonly ArgumentWrapper owner;
	readonly IntegerValue layout;
	readonly Catalog flags;
	readonly FontSource2 primaryStyle;
	readonly DateNode name;
	readonly FontSource2 secondaryStyle;
}
