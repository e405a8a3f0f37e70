/// <summary>
/// Copies a Vector3D2, or maps it through a Matrix4 as the homogeneous point (x, y, z, 1) and
/// stores the first three results back through its setters.
/// </summary>
internal static class PointExtensions2
{
	public static Vector3D2 Clone(this Vector3D2 vector)
	{
		return new Vector3D2(vector.GetX(), vector.GetY(), vector.GetZ());
	}

	public static Vector3D2 Transform(this Vector3D2 vector, Matrix4 matrix)
	{
		double[] coordinates = matrix.Transform(new double[] { vector.GetX(), vector.GetY(), vector.GetZ(), 1 });
		vector.SetX(coordinates[0]);
		vector.SetY(coordinates[1]);
		vector.SetZ(coordinates[2]);
		return vector;
	}
}
