/// <summary>
/// Holds two connector points, a connector style and a scale, each with its own getter and setter.
/// Duplicate calls Clone on both points and passes the style and scale through unchanged. The
/// setters replace fields as they are given.
/// </summary>
internal sealed class LayoutState
{
	private ConnectorPoint left;
	private ConnectorPoint right;
	private ConnectorType style;
	private float scale;
	
	public LayoutState(ConnectorPoint left, ConnectorPoint right, ConnectorType style, float scale)
	{
		this.left = left;
		this.right = right;
		this.style = style;
		this.scale = scale;
	}
	
	public LayoutState Duplicate()
	{
		return new LayoutState(Left().Clone(), Right().Clone(), Style(), Scale());
	}

	public ConnectorPoint Left()
	{
		return left;
	}

	public void SetLeft(ConnectorPoint left)
	{
		this.left = left;
	}

	public ConnectorPoint Right()
	{
		return right;
	}

	public void SetRight(ConnectorPoint right)
	{
		this.right = right;
	}

	public ConnectorType Style()
	{
		return style;
	}

	public void SetStyle(ConnectorType style)
	{
		this.style = style;
	}

	public float Scale()
	{
		return scale;
	}

	public void SetScale(float scale)
	{
		this.scale = scale;
	}
}
