/// <summary>
/// Plain mutable fields holding a top, left and unsigned Z value.
/// </summary>
internal sealed class ShapePosition
{
	internal int Top;
	internal int Left;
	internal uint Z;
}
