/// <summary>
/// Four sides numbered 0 to 3; None (0) is the default, and All is 3.
/// </summary>
internal enum SideKind
{
	None,
	Left,
	Right,
	All
}
