/// <summary>
/// Three directions: Context 0, LeftToRight 1, RightToLeft 2.
/// </summary>
internal enum TextDirection
{
	Context,
	LeftToRight,
	RightToLeft
}
