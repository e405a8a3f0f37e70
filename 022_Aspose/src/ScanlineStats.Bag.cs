/*
 * Holds three unsigned counts and a double ratio, all zero because the constructor sets nothing.
 */
using Color = Aspose.PSD.Color;
using Point = Aspose.PSD.Point;
using Rectangle = Aspose.PSD.Rectangle;

internal sealed class ScanlineStats
{
	#region Fields

	private uint firstCount;

	private double ratio;

	private uint secondCount;

	private uint thirdCount;

	#endregion

	#region Constructors

	public ScanlineStats()
	{
	}
	#endregion
}
