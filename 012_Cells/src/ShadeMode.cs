/// <summary>
/// A single member, SimplexFrontSide, with value 0.
/// </summary>
internal enum ShadeMode
{
	SimplexFrontSide
}
