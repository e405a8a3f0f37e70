/// <summary>
/// Represents the <b>legend</b> element.
/// </summary>
/// <remarks><div class="h3footer"><a href="https://www.w3.org/TR/html5/forms.html#period-10"><i>HTML 5.2 specifications (15.5.3. Attributes)</i></a></div></remarks>
internal sealed class LegendElement : ParentElement
{
	/// <summary>
	/// Defines the element name.
	/// </summary>
	public const string TagName = "legend";

	/// <summary>
	/// Returns the element name it is stands for.
	/// </summary>
	/// <returns>The element name.</returns>
	public override string GetTagName()
	{
		return TagName;
	}
	
	/// <summary>
	/// A legend reports no node category of its own.
	/// </summary>
	public override ElementCategory GetNodeType()
	{
		return ElementCategory.None;
	}
	
	protected internal override ElementCategory ContentCategory()
	{
		// Its content may be heading or phrasing content.
		return ElementCategory.Heading | ElementCategory.Phrasing;
	}

	protected internal override CssNodeBase CloneNode()
	{
		// The clone receives copies of the attributes only; this method adds no child nodes.
		var clone = new LegendElement();
		
		AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), null);

		return clone;
	}
}
