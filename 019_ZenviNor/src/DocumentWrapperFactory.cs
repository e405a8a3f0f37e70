/// <summary>
/// Wraps a ColorMatrix2's array in a new Matrix5; a null input returns null.
/// </summary>
internal static class DocumentWrapperFactory
{
	public static Matrix5 CreateWrapper(ColorMatrix2 matrix)
	{
		Matrix5 result = null;
		if (matrix != null)
		{
			result = new Matrix5(matrix.ToArray());
		}
		return result;
	}
}
