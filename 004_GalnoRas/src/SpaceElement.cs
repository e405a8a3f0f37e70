/// <summary>
/// A single-space element whose Depth() is the width of " " measured once through Fill() when it is
/// built.
/// </summary>
sealed class SpaceElement
	: ShapeElement2
{
	private readonly double width;

	public SpaceElement(
		ElementNode2 element,
		SizedFont font,
		ElementContext context)
		: base(element, font, context)
	{
		this.width = base.Fill().MeasureStringWidth(" ");
	}

	[ExposedMember]
	protected override string Text()
	{
		return " ";
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override double Depth()
	{
		var r = this;

		return r.width;
	}
}
