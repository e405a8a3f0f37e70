/*
 * Holds one Matrix that callers read and replace through plain getter and setter methods.
 */
using SelneNo;

internal sealed class TransformHolder
{
	private Matrix transform;

	public TransformHolder()
	{
	}

	public Matrix GetTransform()
	{
		return transform;
	}

	public void SetTransform(Matrix value)
	{
		transform = value;
	}
}
