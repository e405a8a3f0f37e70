/// <summary>
/// Turns the underline attribute (key 140) into an on/off state and returns opening and closing
/// markup strings for that state; GroupElement is an element that accepts no child and takes its
/// completeness from its parent.
/// </summary>
internal sealed class UnderlineStateWriter : ToggleStateWriter
{
	internal UnderlineStateWriter(WriterContext d, AttributeSource v)
		: base(d)
	{
		// A null source, or an underline value of None, counts as off; any other underline style
		// counts as on.
		InitialState = v != null && (ZenbeMex.Underline)AttributeReader.GetAttribute(v, 140) != ZenbeMex.Underline.None;
	}

	protected override bool IsActive(AttributeSource d)
	{
		return d != null && (ZenbeMex.Underline)AttributeReader.GetAttribute(d, 140) != ZenbeMex.Underline.None;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetOpenMarkup()
	{
		// When the state is off, opening and closing markup use the same string.
		if (!CurrentState)
			return StringDecryptor.Decrypt(-1624902626);
		return StringDecryptor.Decrypt(-1624900986);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetCloseMarkup()
	{
		if (!CurrentState)
			return StringDecryptor.Decrypt(-1624902626);
		return StringDecryptor.Decrypt(-1624900944);
	}
}
internal sealed class GroupElement : ElementBase
{
	internal GroupElement(ElementContainer d, int v)
		: base(d, v)
	{
	}

	internal override bool Accepts(Element d)
	{
		// Every candidate element is refused, whatever its kind.
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ElementKind GetKind()
	{
		return ElementKind.Group;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool GetIsComplete()
	{
		// Without a parent this is never complete; otherwise the answer comes from the parent's
		// own check.
		return HasParent() && ((ElementBase)(object)Parent).GetIsComplete();
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override bool GetIsBreakable()
	{
		// Only a non-empty group can be broken.
		return !GetIsEmpty();
	}
}
