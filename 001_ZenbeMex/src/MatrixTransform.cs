/*
 * Bundles a TransformMatrix with x scale, y scale and rotation in read-only fields. The
 * parameterless form uses a new TransformMatrix, scales of 1 and rotation 0.
 */
using System.Drawing.Drawing2D;

internal sealed class MatrixTransform
{
	private readonly TransformMatrix matrix;

	private readonly float scaleX;

	private readonly float scaleY;

	private readonly float rotation;

	internal MatrixTransform(TransformMatrix matrix, float scaleX, float scaleY, float rotation)
	{
		this.matrix = matrix;
		this.scaleX = scaleX;
		this.scaleY = scaleY;
		this.rotation = rotation;
	}

	internal MatrixTransform()
		: this(new TransformMatrix(), 1f, 1f, 0f)
	{
	}

	internal static MatrixTransform CreateDefault()
	{
		return new MatrixTransform();
	}

	internal TransformMatrix GetMatrix()
	{
		return matrix;
	}

	internal float GetScaleX()
	{
		return scaleX;
	}

	internal float GetScaleY()
	{
		return scaleY;
	}

	internal float GetRotation()
	{
		return rotation;
	}
}
