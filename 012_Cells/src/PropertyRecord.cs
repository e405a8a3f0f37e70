/// <summary>
/// Stores a name, a description, text and an alignment on top of BaseItem, with Center as the
/// starting alignment. ResolveFont uses the base result when it is not null and otherwise asks aikq
/// with the text. CopyFrom and IsEqualTo extend the base versions with these four fields and cast
/// the argument to PropertyRecord, so both expect another PropertyRecord. The string fields are
/// compared by value with !=.
/// </summary>
internal sealed class PropertyRecord : BaseItem
{
	internal string DisplayName;

	internal string DisplayDescription;

	internal ElementKind5 alignment;

	internal string text;

	internal PropertyRecord(DrawingCollection a)
		: base(a)
	{
		alignment = ElementKind5.Center;
	}

	public string Text()
	{
		return text;
	}

	public void Text(string a)
	{
		text = a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override TemplateNode ResolveFont()
	{
		TemplateNode node = base.ResolveFont();
		if (node != null)
		{
			return node;
		}
		return aikq(Text());
	}

	public ElementKind5 Alignment()
	{
		return alignment;
	}

	public void Alignment(ElementKind5 a)
	{
		alignment = a;
	}

	public string Name()
	{
		return DisplayName;
	}

	public void Name(string a)
	{
		DisplayName = a;
	}

	public string Description()
	{
		return DisplayDescription;
	}

	public void Description(string a)
	{
		DisplayDescription = a;
	}

	internal override void CopyFrom(BaseItem a, CopyContext b)
	{
		base.CopyFrom(a, b);
		PropertyRecord other = (PropertyRecord)a;
		DisplayName = other.DisplayName;
		DisplayDescription = other.DisplayDescription;
		alignment = other.Alignment();
		text = other.Text();
	}

	internal override bool IsEqualTo(BaseItem a)
	{
		if (!base.IsEqualTo(a))
		{
			return false;
		}
		PropertyRecord other = (PropertyRecord)a;
		if (DisplayName != other.DisplayName || DisplayDescription != other.DisplayDescription || alignment != other.Alignment() || text != other.Text())
		{
			return false;
		}
		return true;
	}
}
