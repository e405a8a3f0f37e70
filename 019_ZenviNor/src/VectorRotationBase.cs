/*
 * Keeps a running angle in turns across calls and builds perpendicular unit vectors for
 * subclasses.
 */
using System;

internal abstract class VectorRotationBase
{
	private double turns;

	private double lastTurn;

	private bool isFirst = true;

	protected readonly Vector3D2 Origin;

	protected VectorRotationBase(Vector3D2 origin)
	{
		Origin = origin;
	}

	/// <summary>
	/// The radians are converted to turns, and a jump of more than half a turn from the previous
	/// call is treated as a wrap. For example, going from 0.95 to 0.05 turns gives a difference of
	/// -0.9, so turns becomes 1 and the result is 1.05. This makes the result depend on the order
	/// of calls.
	/// </summary>
	protected double UnwrapAngle(double angle)
	{
		double num = angle / 6.283185307179586;
		if (isFirst)
		{
			lastTurn = num;
			isFirst = false;
		}
		else
		{
			double num2 = num - lastTurn;
			if (num2 < -0.5)
			{
				turns += 1.0;
			}
			else if (num2 > 0.5)
			{
				turns -= 1.0;
			}
			lastTurn = num;
		}
		return num + turns;
	}

	internal abstract double __n0601cefde47c6fc8a4ec2b2e(Vector3D2 vector);

	internal abstract Vector3D2 CreateVector(double x, double y, double z);

	internal abstract Vector3D2 CreatePoint(double x, double y);

	protected static Vector3D2 GetPerpendicular(Vector3D2 vector)
	{
		// A vector close to the Z axis would give a near-zero cross product with Z, so the Y axis
		// is used instead.
		if (Math.Abs(vector.GetX()) < 0.1 && Math.Abs(vector.GetY()) < 0.1)
		{
			return Vector3D2.Normalize(Vector3D2.NormalizedCross(vector, new Vector3D2(0.0, 1.0, 0.0)));
		}
		return Vector3D2.Normalize(Vector3D2.NormalizedCross(vector, new Vector3D2(0.0, 0.0, 1.0)));
	}
}
