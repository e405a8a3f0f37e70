/*
 * Declares no fields or behavior beyond an empty parameterless constructor.
 */
using Color = Aspose.PSD.Color;
using Point = Aspose.PSD.Point;
using Rectangle = Aspose.PSD.Rectangle;

internal sealed class PlaceholderState2
{
	#region --- Constructors ---

	public PlaceholderState2()
	{
	}
	#endregion
}
