/// <summary>
/// Two border placements: Interior is 0 and Exterior is 1.
/// </summary>
internal enum BorderPlacement
{
	Interior,
	Exterior
}
