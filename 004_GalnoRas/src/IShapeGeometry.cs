/*
 * Shape geometry built on Aspose.Diagram types. Every member is read-write: resize mode, width and
 * height, pin and local pin coordinates, two flip flags, angle and a Del flag. Equals is
 * redeclared.
 */
using Aspose.Diagram;

internal interface IShapeGeometry : ComparisonStyle2
{
	IResizeMode ResizeValue
	{
		get;
		set;
	}

	double Height
	{
		get;
		set;
	}

	double Width
	{
		get;
		set;
	}

	double PinX
	{
		get;
		set;
	}

	double PinY
	{
		get;
		set;
	}

	double LocPinX
	{
		get;
		set;
	}

	double LocPinY
	{
		get;
		set;
	}

	IFlag FlipX
	{
		get;
		set;
	}

	IFlag FlipY
	{
		get;
		set;
	}

	double Angle
	{
		get;
		set;
	}

	IFlag Del
	{
		get;
		set;
	}

	new bool Equals(object obj);
}
