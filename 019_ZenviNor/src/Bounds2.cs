/// <summary>
/// Plain holder for four edges and two sizes; width and height are stored separately, so nothing
/// keeps them equal to right minus left or bottom minus top, and callers must set them
/// consistently.
/// </summary>
internal sealed class Bounds2
{
	private float left;

	private float top;

	private float right;

	private float bottom;

	private float width;

	private float height;

	internal float GetLeft()
	{
		return left;
	}

	internal void SetLeft(float value)
	{
		left = value;
	}

	internal float GetTop()
	{
		return top;
	}

	internal void SetTop(float value)
	{
		top = value;
	}

	internal float GetRight()
	{
		return right;
	}

	internal void SetRight(float value)
	{
		right = value;
	}

	internal float GetBottom()
	{
		return bottom;
	}

	internal void SetBottom(float value)
	{
		bottom = value;
	}

	internal float GetWidth()
	{
		return width;
	}

	internal void SetWidth(float value)
	{
		width = value;
	}

	internal float GetHeight()
	{
		return height;
	}

	internal void SetHeight(float value)
	{
		height = value;
	}
}
