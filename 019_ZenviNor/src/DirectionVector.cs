/*
 * Holds a unit-length 2D direction, taken either from the vector between two points or from a raw
 * vector.
 */
using System;

internal sealed class DirectionVector
	{
		private double directionX;

		private double directionY;

		public double DirectionX
		{
			get
			{
				return directionX;
			}
		}

		public double DirectionY
		{
			get
			{
				return directionY;
			}
		}

		public void SetDirection(double startX, double startY, double endX, double endY)
		{
			Normalize(endX - startX, endY - startY, out directionX, out directionY);
		}

		public void SetDirection(double x, double y)
		{
			Normalize(x, y, out directionX, out directionY);
		}

		/// <summary>
		/// Divides each component by the Euclidean length; (3, 4) gives length 5 and (0.6, 0.8). A
		/// zero vector gives 0/0, so both components become NaN.
		/// </summary>
		private static void Normalize(double x, double y, out double normalizedX, out double normalizedY)
		{
			double length = Math.Sqrt(x * x + y * y);
			normalizedX = x / length;
			normalizedY = y / length;
		}
	}
