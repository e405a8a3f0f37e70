/*
 * A plain mutable value that pairs a center point with a radius.
 */
using System.Numerics;

internal struct Sphere2
{
	internal Vector3 Center;

	internal float Radius;

	public Sphere2(Vector3 center, float radius)
	{
		Center = center;
		Radius = radius;
	}
}
