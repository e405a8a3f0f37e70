/// <summary>
/// Record holding two unsigned 16-bit coordinates, left and top, with plain getters and setters.
/// </summary>
internal sealed class PointPosition : ShapeRecord5
{
    private ushort left;
    private ushort top;

    internal ushort GetLeft()
    {
		return left;
	}

    internal void SetLeft(ushort value)
    {
		left = value;
	}

    internal ushort GetTop()
    {
		return top;
	}

    internal void SetTop(ushort value)
    {
		top = value;
	}
}
