/// <summary>
/// A helper class for the <see cref="ImageMode"/> enumeration.
/// </summary>
internal static class ModeNames
{
	/// <summary>
	/// Converts the mode to its short string representation.
	/// </summary>
	public static string ModeName(ImageMode mode)
	{
		switch (mode)
		{
			case ImageMode.Clockwise90Degree:
				return "90deg";
			case ImageMode.Clockwise180Degree:
				return "180deg";
			case ImageMode.Clockwise270Degree:
				return "270deg";
			// Only the three clockwise rotations have a short name; any other mode, including a
			// zero value, throws ProfileException.
			default:
				throw new ProfileException("Can't convert FieldOfViewDimension to short Can't convert IFieldOfViewDimension to short");
		}
	}
}
