/// <summary>
/// Holds arrow style values on top of the inherited dimension style data: a fill mode, start and
/// end coordinates kept as 16-bit values, and an outline image block, each read and written through
/// plain get and set pairs with no checks.
/// </summary>
internal sealed class ArrowSettings : DimensionStyleData
{
	private ParameterMode fill;

	private short startX;

	private short startY;

	private short endX;

	private short endY;

	private ImageBlock outline;

	internal ParameterMode GetFill()
	{
		return fill;
	}

	internal void SetFill(ParameterMode value)
	{
		fill = value;
	}

	internal short GetStartX()
	{
		return startX;
	}

	internal void SetStartX(short value)
	{
		startX = value;
	}

	internal short GetStartY()
	{
		return startY;
	}

	internal void SetStartY(short value)
	{
		startY = value;
	}

	internal short GetEndX()
	{
		return endX;
	}

	internal void SetEndX(short value)
	{
		endX = value;
	}

	internal short GetEndY()
	{
		return endY;
	}

	internal void SetEndY(short value)
	{
		endY = value;
	}

	internal ImageBlock GetOutline()
	{
		return outline;
	}

	internal void SetOutline(ImageBlock value)
	{
		outline = value;
	}
}
