using SelneNo;

[TagAttribute]
internal interface IColoredElement : IFillable
{
	/// <summary>
	/// Color is the SelneNo type brought in by the using directive, not the System.Drawing
	/// type.
	/// </summary>
	Color Color { get; set; }
}
