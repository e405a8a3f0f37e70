/// <summary>
/// Stores one Matrix value through GetMatrix and SetMatrix, with no checks; it holds the default
/// until SetMatrix is called.
/// </summary>
internal sealed class TransformHolder
{
	private SelneNo.Matrix matrix;

	public SelneNo.Matrix GetMatrix()
	{
		return matrix;
	}

	public void SetMatrix(SelneNo.Matrix value)
	{
		matrix = value;
	}
}
