/// <summary>
/// Shape collection with a height and text filtered by an int array.
/// </summary>
internal abstract class RowBase : ShapeCollection2
{
	internal abstract double Height();

	internal abstract string GetFilteredText(int[] requestedColor);
}
