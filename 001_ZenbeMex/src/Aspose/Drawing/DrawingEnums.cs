/*
 * Two internal enumerations with explicit values, for line end sizes and types.
 */
namespace Aspose.Drawing
{
	internal enum DrLineEndSize
	{
		Small = 0,
		Medium = 1,
		Large = 2
	}
	
	internal enum DrLineEndType
	{
		None = 0,
		Arrow = 1,
		Stealth = 2,
		Diamond = 3,
		Oval = 4,
		Open = 5,
		Custom = 6
	}
}
