/*
 * Converts a Matrix into a Transform2D and normalizes transforms: when asked, scales are rounded
 * to five decimals except on POSIX platforms, and a zero scale becomes 1.
 */
using System;

[SingleUse]
internal static class MatrixConverter2
{
	[SingleUse]
	public static Transform2D ToTransform(SelneNo.Matrix matrix)
	{
		return new Transform2D(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
	}

	public static Transform2D Normalize(Transform2D transform, bool roundScale)
	{
		bool isPosix = PlatformFlags2.IsPosixPlatform();
		// For example 0.1234567 becomes 0.12346.
		float scaleX = roundScale && !isPosix ? (float)Math.Round((double)transform.ScaleX, 5) : transform.ScaleX;
		float scaleY = roundScale && !isPosix ? (float)Math.Round((double)transform.ScaleY, 5) : transform.ScaleY;
		return new Transform2D(scaleX == 0f ? 1f : scaleX, transform.ShearY, transform.ShearX, scaleY == 0f ? 1f : scaleY, transform.OffsetX, transform.OffsetY);
	}
}
