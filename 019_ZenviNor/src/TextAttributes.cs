/*
 * Holds what lays out a text item: width, height, spacing, angle, color, and horizontal and
 * vertical alignment. Each value has a getter overload and a setter overload that store it as
 * given, with no range check or unit conversion; unset values keep their zero defaults.
 */
using ZenviNor.FileFormats.Cgm.Commands;

internal sealed class TextAttributes
{
	private double width;

	private double height;

	private double spacing;

	private double angle;

	private ArgbColor3 color;

	private HorizontalAlignmentType horizontalAlignment;

	private VerticalAlignmentType verticalAlignment;

	internal HorizontalAlignmentType HorizontalAlignment()
	{
		return horizontalAlignment;
	}

	internal void HorizontalAlignment(HorizontalAlignmentType a)
	{
		horizontalAlignment = a;
	}

	internal VerticalAlignmentType VerticalAlignment()
	{
		return verticalAlignment;
	}

	internal void VerticalAlignment(VerticalAlignmentType a)
	{
		verticalAlignment = a;
	}

	internal double Width()
	{
		return width;
	}

	internal void Width(double a)
	{
		width = a;
	}

	internal double Height()
	{
		return height;
	}

	internal void Height(double a)
	{
		height = a;
	}

	internal double Spacing()
	{
		return spacing;
	}

	internal void Spacing(double a)
	{
		spacing = a;
	}

	internal double Angle()
	{
		return angle;
	}

	internal void Angle(double a)
	{
		angle = a;
	}

	internal ArgbColor3 Color()
	{
		return color;
	}

	internal void Color(ArgbColor3 a)
	{
		color = a;
	}
}
