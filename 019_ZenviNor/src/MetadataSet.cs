/*
 * Metadata element holding five strings, each exposed through one of the interfaces the class
 * implements. It counts as loaded when the base says so or when certain of those strings are null
 * or empty. It registers only if the visitor accepts it under every interface. Accept passes it to
 * five visitor methods after the base visit.
 */
using System.Runtime.CompilerServices;

internal sealed class MetadataSet : NamedElement2, ILabeled, ITitled, ITextHolder2, ILabeled5, ISubtitled
{
	private string label;

	private string title;

	private string text;

	private string labelText;

	private string subtitle;

	[SpecialName]
	public override bool GetIsLoaded()
	{
		// labelText is not part of this check, so an instance whose four other strings are set and
		// whose base is not loaded reports false even when labelText is empty.
		return base.GetIsLoaded() || string.IsNullOrEmpty(this.GetLabel7()) || string.IsNullOrEmpty(this.GetTitle4()) || string.IsNullOrEmpty(this.GetText()) || string.IsNullOrEmpty(this.GetSubtitle());
	}

	[SpecialName]
	public string GetLabel7()
	{
		return this.label;
	}

	[SpecialName]
	public void SetLabel(string value)
	{
		this.label = value;
	}

	[SpecialName]
	public string GetTitle4()
	{
		return this.title;
	}

	[SpecialName]
	public void SetTitle4(string value)
	{
		this.title = value;
	}

	[SpecialName]
	public string GetText()
	{
		return this.text;
	}

	[SpecialName]
	public void SetText(string value)
	{
		this.text = value;
	}

	[SpecialName]
	public string GetLabel()
	{
		return this.labelText;
	}

	[SpecialName]
	public void SetLabelText(string value)
	{
		this.labelText = value;
	}

	[SpecialName]
	public string GetSubtitle()
	{
		return this.subtitle;
	}

	[SpecialName]
	public void SetSubtitle(string value)
	{
		this.subtitle = value;
	}

	[SpecialName]
	public override ContentCategory GetTables()
	{
		return ContentCategory.Metadata;
	}

	protected override bool CanRegister(IVisitor2 visitor)
	{
		// The && chain short-circuits, so the first visitor call that returns false stops the rest
		// and registration fails.
		return base.CanRegister(visitor) && visitor.Visit(this as ILabeled) && visitor.Visit(this as ITitled) && visitor.Visit(this as ITextHolder2) && visitor.Visit(this as ILabeled5) && visitor.Visit(this as ISubtitled);
	}

	protected override void Accept(IEntityVisitor3 visitor)
	{
		// The base visit runs first, then the five interface-specific calls in a fixed order.
		base.Accept(visitor);
		visitor.Visit41(this);
		visitor.Visit43(this);
		visitor.Visit5(this);
		visitor.Visit39(this);
		visitor.Visit13(this);
	}
}
