/*
 * Style value that carries a timing function and a set of cubic Bézier control points, each
 * exposed through an accessor.
 */
using System;

internal sealed class TimingFunctionHolder : StyleValueBase
{
	private TimingFunctionHolder.CubicBezierPoints resolution;

	private Aspose.Css.Model.Type.TimingFunction timingFunction;

	internal static TimingFunctionHolder Create(ValueCodeBase value)
	{
		return new TimingFunctionHolder(value);
	}

	private TimingFunctionHolder(ValueCodeBase value)
		: base(value)
	{
	}

	public Aspose.Css.Model.Type.TimingFunction TimingFunction()
	{
		return timingFunction;
	}

	public TimingFunctionHolder.CubicBezierPoints Resolution()
	{
		return resolution;
	}

	/// <summary>
	/// Immutable pair of control points, (x1, y1) and (x2, y2), set once by the constructor.
	/// </summary>
	public sealed class CubicBezierPoints
	{
		private readonly float y2;

		private readonly float y1;

		private readonly float x2;

		private readonly float x1;

		public CubicBezierPoints(float x1, float y1, float x2, float y2)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
		}

		public float X1()
		{
			return x1;
		}

		public float Y1()
		{
			return y1;
		}

		public float X2()
		{
			return x2;
		}

		public float Y2()
		{
			return y2;
		}
	}
}
