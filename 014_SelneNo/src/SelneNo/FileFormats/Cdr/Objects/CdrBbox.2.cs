/*
 * Container storing two corner coordinates in either order; X, Y, Width and Height normalize them
 * into a minimum corner and non-negative sizes.
 */
using System;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrBbox : CdrObjectContainer
{
	private double x0;

	private double y0;

	private double x1;

	private double y1;

	[Serialized]
	public double X0
	{
		get
		{
			return x0;
		}
		set
		{
			x0 = value;
		}
	}

	[Serialized]
	public double Y0
	{
		get
		{
			return y0;
		}
		set
		{
			y0 = value;
		}
	}

	[Serialized]
	public double X1
	{
		get
		{
			return x1;
		}
		set
		{
			x1 = value;
		}
	}

	[Serialized]
	public double Y1
	{
		get
		{
			return y1;
		}
		set
		{
			y1 = value;
		}
	}

	public double X
	{
		get
		{
			// Picks the smaller coordinate, and equal or NaN values fall to X1; for example, X0=10
			// and X1=4 give X=4 and Width=6.
			if (!(X0 < X1))
			{
				return X1;
			}
			return X0;
		}
	}

	public double Y
	{
		get
		{
			if (!(Y0 < Y1))
			{
				return Y1;
			}
			return Y0;
		}
	}

	public double Width => Math.Abs(X1 - X0);

	public double Height => Math.Abs(Y1 - Y0);
}
