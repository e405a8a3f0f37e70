/*
 * Maps each point to a position along a linear gradient. The interpolator works out the
 * start-to-end vector, its perpendicular and its squared length once, in the constructor.
 * ComputeOffset then turns a point into 0 at the start and 1 at the end, while colors, stops and
 * spread go to the base class.
 */
namespace ZenbeMex.Tables;

internal sealed class LinearGradientFill : SFK
{
	private sealed class Interpolator<T> : SFK.d<T> where T : struct, hFc<T>
	{
		private xFh start;
		private xFh end;
		private float deltaX;
		private float deltaY;
		private float normalX;
		private float normalY;
		private float lengthSquared;

		public Interpolator(aF3 context, BFu transform, FFe<T> colors, xFh startPoint, xFh endPoint, LFK[] stops, oFK spread)
			: base(context, transform, colors, stops, spread)
		{
			start = startPoint;
			this.end = endPoint;
			this.deltaX = this.end.n() - start.n();
			this.deltaY = this.end.B() - start.B();
			// The normal is the direction turned a quarter turn, so one of its parts is zero
			// exactly when the line is horizontal or vertical.
			this.normalX = this.deltaY;
			this.normalY = -this.deltaX;
			this.lengthSquared = this.deltaX * this.deltaX + this.deltaY * this.deltaY;
		}

		protected override float ComputeOffset(float x, float y)
		{
			if (this.normalX == 0f)
			{
				// A zero normalX means the line is horizontal, so only x counts: from (0,5) to
				// (4,5), x = 3 gives 0.75.
				return (x - start.n()) / (this.end.n() - start.n());
			}

			if (this.normalY == 0f)
			{
				return (y - start.B()) / (this.end.B() - start.B());
			}

			float num = x - start.n();
			float num2 = y - start.B();
			// Projects the point onto the line. From (0,0) to (2,2), the point (2,0) lands on
			// (1,1), which gives √2/√8 = 0.5. The result is signed, so points before the start are negative.
			float num3 = (this.deltaY * num - this.deltaX * num2) / this.lengthSquared;
			// Moves back along the normal by num3 to reach the foot of the perpendicular on the
			// line.
			float num4 = x - num3 * this.deltaY;
			float num5 = y + num3 * this.deltaX;
			// The offset is not clamped, so points past the end give values above 1.
			return ((num4 - start.n()) * this.deltaX + (num5 - start.B()) * this.deltaY) / this.lengthSquared;
		}
	}
}
