/// <summary>
/// Builds a 4x4 matrix from a 2D transform: M11, M12, M21 and M22 form the upper-left block, the
/// offsets fill the fourth column, and [3,3] is 1.
/// </summary>
static class TransformMatrixExtensions
{
	public static Matrix4 ToTransformMatrix(this Transform2 transform)
	{
		double[,] matrix = new double[4, 4];
		matrix[0, 0] = transform.GetM11();
		matrix[0, 1] = transform.GetM12();
		matrix[1, 0] = transform.GetM21();
		matrix[1, 1] = transform.GetM22();
		matrix[0, 3] = transform.GetOffsetX();
		matrix[1, 3] = transform.GetOffsetY();
		matrix[2, 2] = transform.GetM11();
		matrix[3, 3] = 1;
		var rotationMaxtrix = new Matrix4();
		rotationMaxtrix.SetElements(matrix);

		return rotationMaxtrix;
	}
}
