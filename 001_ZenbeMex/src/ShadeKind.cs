/// <summary>
/// Four shade choices numbered 0 to 3; Darken (0) is the default.
/// </summary>
internal enum ShadeKind
{
	Darken,
	DarkenLess,
	Lighten,
	LightenLess
}
