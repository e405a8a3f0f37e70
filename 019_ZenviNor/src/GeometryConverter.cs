/// <summary>
/// Converts between the two matrix representations
/// </summary>
internal static class GeometryConverter
{
	/// <summary>
	/// The first two overloads fill an existing target through CopyFrom in opposite directions,
	/// going through AffineMatrix8's GetMatrix; the third builds a new AffineMatrix8.
	/// </summary>
	public static void Convert(AffineMatrix8 source, AffineMatrix3 target)
	{
		target.CopyFrom(source.GetMatrix());
	}

	public static void Convert(AffineMatrix3 source, AffineMatrix8 target)
	{
		target.GetMatrix().CopyFrom(source);
	}

	public static AffineMatrix8 Convert(AffineMatrix3 matrix)
	{
		return new AffineMatrix8(matrix);
	}
}
