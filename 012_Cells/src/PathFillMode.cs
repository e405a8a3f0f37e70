/// <summary>
/// Two fill modes: Alternate is 1 and Winding is 2.
/// </summary>
internal enum PathFillMode
{
	Alternate = 1,
	Winding
}
